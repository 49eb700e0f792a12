/*
 * Turns Unity EventSystem callbacks into assignable delegates for C# or Lua code. Get returns the
 * EventTriggerListener already on a GameObject or adds one. Each override first runs
 * EventTrigger's own handling, so entries configured on the trigger still fire, then calls the
 * matching delegate if one is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
[SLua.CustomLuaClass]
public class EventTriggerListener : EventTrigger
{
    /// <summary>
    /// Each event has one plain delegate field: assigning replaces the previous handler, and a null
    /// field means the event is only passed to the base handling.
    /// </summary>
    public System.Action<PointerEventData> onBeginDrag;
    public System.Action<BaseEventData> onCancel;
    public System.Action<BaseEventData> onDeselect;
    public System.Action<PointerEventData> onDrag;
    public System.Action<PointerEventData> onDrop;
    public System.Action<PointerEventData> onEndDrag;
    public System.Action<PointerEventData> onInitializePotentialDrag;
    public System.Action<AxisEventData> onMove;
    public System.Action<PointerEventData> onPointerClick;
    public System.Action<PointerEventData> onPointerDown;
    public System.Action<PointerEventData> onPointerEnter;
    public System.Action<PointerEventData> onPointerExit;
    public System.Action<PointerEventData> onPointerUp;
    public System.Action<PointerEventData> onScroll;
    public System.Action<BaseEventData> onSelect;
    public System.Action<BaseEventData> onSubmit;
    public System.Action<BaseEventData> onUpdateSelected;

    /// <summary>
    /// Reusing an existing component avoids stacking several listeners on one object, which would
    /// each receive the same events and invoke their callbacks separately.
    /// </summary>
    public static EventTriggerListener Get(GameObject  go)
    {
       EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
       return listener != null ? listener : go.AddComponent<EventTriggerListener>();
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        // Every override follows this pattern of base call, then null check, because invoking an
        // unset delegate would throw.
        if (this.onBeginDrag != null)
            this.onBeginDrag(eventData);
    }
    public override void OnCancel(BaseEventData eventData)
    {
        base.OnCancel(eventData);
          if (this.onCancel != null)
            this.onCancel(eventData);
    }
    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        if (this.onDeselect != null)
            this.onDeselect(eventData);
    }
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        if (this.onDrag != null)
            this.onDrag(eventData);
    }
    public override void OnDrop(PointerEventData eventData)
    {
        base.OnDrop(eventData);
         if (this.onDrop != null)
            this.onDrop(eventData);
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
         if (this.onEndDrag != null)
            this.onEndDrag(eventData);
    }
    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        base.OnInitializePotentialDrag(eventData);
          if (this.onInitializePotentialDrag != null)
            this.onInitializePotentialDrag(eventData);
    }
    public override void OnMove(AxisEventData eventData)
    {
        base.OnMove(eventData);
          if (this.onMove != null)
            this.onMove(eventData);
    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
          if (this.onPointerClick != null)
            this.onPointerClick(eventData);
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
          if (this.onPointerDown != null)
            this.onPointerDown(eventData);
    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
          if (this.onPointerEnter != null)
            this.onPointerEnter(eventData);
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
         if (this.onPointerExit != null)
            this.onPointerExit(eventData);
    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
         if (this.onPointerUp != null)
            this.onPointerUp(eventData);
    }
    public override void OnScroll(PointerEventData eventData)
    {
        base.OnScroll(eventData);
         if (this.onScroll != null)
            this.onScroll(eventData);
    }
    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
          if (this.onSelect != null)
            this.onSelect(eventData);
    }
    public override void OnSubmit(BaseEventData eventData)
    {
        base.OnSubmit(eventData);
        if (this.onSubmit != null)
            this.onSubmit(eventData);
    }
    public override void OnUpdateSelected(BaseEventData eventData)
    {
        base.OnUpdateSelected(eventData);
        if (this.onUpdateSelected != null)
            this.onUpdateSelected(eventData);
    }
}
