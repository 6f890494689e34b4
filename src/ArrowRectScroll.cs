/*
 * Shows or hides edge arrows on a ScrollRect so they point where more content remains. Start picks
 * the axis from the ScrollRect and hides that axis's arrows, then checks once after a frame. Drag
 * events start SnapRect, which rechecks each frame until scrolling stops. Arrows change only when
 * content exceeds the viewport.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System;

public class ArrowRectScroll : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
  public ScrollRect scrollRect;

  public enum ArrowDirection
  {
    Horizontal,
    Vertical
  };

  public ArrowDirection direction;
  public Image spArrowLeft;
  public Image spArrowRight;
  public Image spArrowUp;
  public Image spArrowDown;
  private float contentHeight;
  private float contentWidth;
  private float viewportHeight;
  private float viewportWidth;

  void Start()
  {
    if (scrollRect == null)
    {
      scrollRect = GetComponent<ScrollRect>();
    }

    InitDirArrow();
  }

  public void InitDirArrow()
  {
    SetDefaultArrow();
    StartCoroutine(ArrowCheckUntilReady());
  }

  //Setting default arrow
  private void SetDefaultArrow()
  {
    // Horizontal wins when both axes are enabled; an exception is thrown only when neither is.
    if (scrollRect.horizontal)
    {
      direction = ArrowDirection.Horizontal;
    }
    else if (scrollRect.vertical)
    {
      direction = ArrowDirection.Vertical;
    }
    else
    {
      throw new Exception("Scroll Rect both hori & verti is On");
    }

    if (direction == ArrowDirection.Horizontal)
    {
      spArrowLeft.enabled = false;
      spArrowRight.enabled = false;
    }
    else if (direction == ArrowDirection.Vertical)
    {
      spArrowUp.enabled = false;
      spArrowDown.enabled = false;
    }
  }

  //Event Handler
  public void OnBeginDrag(PointerEventData eventData)
  {
    // StopCoroutine with a string stops only coroutines started by name, as OnDrag and OnEndDrag
    // do.
    StopCoroutine("SnapRect");
  }

  public void OnDrag(PointerEventData eventData)
  {
    // Every drag event starts another SnapRect, so several can run together; each ends once
    // velocity reaches zero.
    StartCoroutine("SnapRect");
  }

  public void OnEndDrag(PointerEventData eventData)
  {
    StartCoroutine("SnapRect");
  }

  IEnumerator SnapRect()
  {
    if (scrollRect == null)
    {
      throw new Exception("Scroll Rect can not be null");
    }

    // Runs while inertia keeps the content moving, refreshing arrows at each frame end.
    while (scrollRect.velocity != Vector2.zero)
    {
      DirectionCheck();
      yield return new WaitForEndOfFrame();
    }
  }

  IEnumerator ArrowCheckUntilReady()
  {
    // Waiting one frame lets layout compute rect sizes before they are read.
    yield return new WaitForEndOfFrame();
    DirectionCheck();
  }

  //Cheking active direction
  private void DirectionCheck()
  {
    if (direction == ArrowDirection.Horizontal)
    {
      viewportWidth = scrollRect.viewport.rect.width;
      contentWidth =  scrollRect.content.rect.width;

      // When content fits the viewport the arrows keep the hidden state set by SetDefaultArrow.
      if(contentWidth > viewportWidth)
      {
        HorizontalArrowSprite(scrollRect.horizontalNormalizedPosition);
      }
    }
    else if (direction == ArrowDirection.Vertical)
    {
      viewportHeight = scrollRect.viewport.rect.height;
      contentHeight = scrollRect.content.rect.height;

      if (contentHeight > viewportHeight)
      {
        VerticalArrowSprite(scrollRect.verticalNormalizedPosition);
      }

    }
  }

  private void HorizontalArrowSprite(float value)
  {
    // Passes if either arrow is assigned; only both missing throws.
    if (spArrowLeft != null || spArrowRight != null)
    {
      // The 0.001 tolerance treats near-edge values as edges: 0 shows only the right arrow, 1 only
      // the left, 0.5 both.
      if (value <= 0.001f)
      {
        spArrowLeft.enabled = false;
        spArrowRight.enabled = true;
        
      }
      else if (value >= 0.999f)
      {
        spArrowRight.enabled = false;
        spArrowLeft.enabled = true;
      }
      else
      {
        spArrowLeft.enabled = true;
        spArrowRight.enabled = true;
      }
    }
    else
    {
      throw new Exception("Arrow Sprite can not be null");
    }

  }

  private void VerticalArrowSprite(float value)
  {
    if (spArrowUp != null || spArrowDown != null)
    {
      // Vertical normalized position 0 is the bottom, so only the up arrow shows there.
      if (value <= 0.001f)
      {
        spArrowDown.enabled = false;
        spArrowUp.enabled = true;
      }
      else if (value >= 0.999f)
      {
        spArrowUp.enabled = false;
        spArrowDown.enabled = true;
      }
      else
      {
        spArrowUp.enabled = true;
        spArrowDown.enabled = true;
      }
    }
    else
    {
      throw new Exception("Arrow Sprite can not be null");
    }
  }

  /// <summary>
  /// A SnapRect still running can enable these arrows again.
  /// </summary>
  public void ResetArrowVertical()
  {
    spArrowUp.enabled = false;
    spArrowDown.enabled = false;
  }
}
