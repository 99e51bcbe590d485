// Stand-in for UnityEngine.UI: the UI components keep what is set on them (colours, sprites, texts, click events,
// layout values); a scroll view's drag moves its content; nothing is laid out or drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;

		public RectTransform rectTransform
		{
			get
			{
				return GetComponent<RectTransform>();
			}
		}

		public virtual void SetNativeSize()
		{
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple, Sliced, Tiled, Filled
		}

		float fill = 1f;
		public Sprite sprite { get; set; }
		public Type type { get; set; }

		public float fillAmount
		{
			get
			{
				return fill;
			}
			set
			{
				fill = Mathf.Clamp01(value);
			}
		}

		public override void SetNativeSize()
		{
			RectTransform rt = rectTransform;
			if (sprite != null && rt != null)
			{
				rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
			}
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);

		public override void SetNativeSize()
		{
			RectTransform rt = rectTransform;
			if (texture != null && rt != null)
			{
				rt.sizeDelta = new Vector2(texture.width, texture.height);
			}
		}
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		/// <summary>
		/// Any pointer button fires onClick here. Unity's Button ignores clicks from any button but
		/// the left one.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable)
			{
				onClick.Invoke();
			}
		}
	}

	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform content { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
		}

		/// <summary>
		/// This stub adds the raw drag delta to anchoredPosition with no clamping to the viewport,
		/// no elasticity and no inertia, unlike Unity's ScrollRect.
		/// </summary>
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (content != null)
			{
				content.anchoredPosition += new Vector2(horizontal ? eventData.delta.x : 0, vertical ? eventData.delta.y : 0);
			}
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
		}
	}

	public class CanvasScaler : UIBehaviour
	{
	}

	public class GridLayoutGroup : UIBehaviour
	{
		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
		public Vector2 spacing { get; set; }
		public RectOffset padding { get; set; } = new RectOffset();
	}
}
