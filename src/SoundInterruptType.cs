/// <summary>
/// How SoundManager.playSfx treats an effect of the same name that is already playing.
/// </summary>
public enum SoundInterruptType
{
    DontCare,
    DontInterrupt,
    Interrupt,
    DontInterruptButInterruptOthers
}
