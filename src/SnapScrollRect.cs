/*
 * Snaps a ScrollRect to evenly spaced child positions when a drag ends, tweening the normalized
 * scroll position with DOTween. Beginning a drag kills any running snap tween. Ending a drag picks
 * the next snap point in the drag's direction, stores that child in GameManager, shows or hides
 * the end arrows, and raises OnItemCentered. ScrollValue uses whichever axis the rect scrolls on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;

[RequireComponent(typeof(ScrollRect))]
public class SnapScrollRect : MonoBehaviour, IEndDragHandler, IBeginDragHandler {

	private ScrollRect scrollRect;
	private Tweener tweener;
	private float prevScrollValue;
	public GameObject leftArrow;
	public GameObject rightArrow;

	void Start () {
		scrollRect = GetComponent<ScrollRect> ();
		prevScrollValue = 0;

		if (leftArrow != null)
					{
			leftArrow.SetActive (false);
				}

	}

	public void OnBeginDrag(PointerEventData eventData){
		// Kill(false) stops the snap tween where it is rather than jumping to its end value.
		if (tweener != null && tweener.IsActive())
			tweener.Kill (false);
	}

	public event Action<int> OnItemCentered = delegate { };

	public float time = 0.5f;
	public DG.Tweening.Ease ease = DG.Tweening.Ease.OutExpo;
	public void OnEndDrag(PointerEventData eventData)
	{
		int maxItem = scrollRect.content.childCount;
		// Snap spacing in normalized units; for example, 5 children give 0.25.
		float distance = 1f;
		if (maxItem > 2)
						distance = (1f / (maxItem - 1));

		float newValue = 0f;
		// The drag direction comes from comparing against the last snapped value: from 0.25, a
		// drag to 0.3 ceils 1.2 to 2, giving 0.5. Child index 2 is then selected.
		if (ScrollValue <= prevScrollValue)
						newValue = Mathf.Clamp01 (Mathf.FloorToInt (ScrollValue / distance) * distance);
		if (ScrollValue > prevScrollValue)
						newValue = Mathf.Clamp01 (Mathf.CeilToInt (ScrollValue / distance) * distance);

		tweener = DOTween.To (() => ScrollValue, v => ScrollValue = v, newValue, time)
			.SetEase (ease);

		int selectedItem = Mathf.RoundToInt (newValue * (maxItem-1));
		if (GameManager.Instance.CURR_ITEM_INDEX!=selectedItem)
				{
			GameManager.Instance.CURR_ITEM_INDEX = selectedItem;
			GameManager.Instance.CURR_OBJECT = scrollRect.content.GetChild(selectedItem).gameObject;
			GameManager.Instance.showAdmobAd();
		}

		if (leftArrow != null) {
			if (GameManager.Instance.CURR_ITEM_INDEX==0)
							{
				leftArrow.SetActive (false);
				
						}
					else
					{
						if (leftArrow.activeSelf==false)
				leftArrow.SetActive (true);
					}
				}
		if (rightArrow != null) {
			if (GameManager.Instance.CURR_ITEM_INDEX==maxItem-1)
			{
				rightArrow.SetActive (false);
				
			}
			else
			{
				if (rightArrow.activeSelf==false)
					rightArrow.SetActive (true);
			}
		}

		OnItemCentered (selectedItem);
	
		// Stores the snap target rather than the live position, so the next drag is compared
		// against the snapped point.
		prevScrollValue = newValue;
	}

	private float ScrollValue
	{
		get
		{
			return scrollRect.horizontal
				? scrollRect.horizontalNormalizedPosition
					: scrollRect.verticalNormalizedPosition;
		}
		set
		{
			if (scrollRect.horizontal)
				scrollRect.horizontalNormalizedPosition = value;
			else
				scrollRect.verticalNormalizedPosition = value;
		}
	}
}
