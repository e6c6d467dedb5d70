// Stands in for Unity's EventSystem + input module: delivers a click or a drag to UI objects, as ExecuteEvents does.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityStandIn
{
    public static class Pointer
    {
        const float DragThreshold = 10f; // EventSystem.pixelDragThreshold default

        // Press and release on target (at screenPos, default the centre of target on screen).
        public static void Click(GameObject target, Vector2? screenPos = null)
        {
            Vector2 p = screenPos ?? ScreenCentre(target);
            var ev = new PointerEventData { position = p, pressPosition = p };
            Press(target, ev);
            Release(target, ev);
        }

        // Press at from, move to `to` over `steps` frames (one Engine.Step() per move), release at to.
        public static void Drag(GameObject target, Vector2 from, Vector2 to, int steps = 5)
        {
            steps = Math.Max(1, steps);
            var ev = new PointerEventData { position = from, pressPosition = from };
            Press(target, ev);
            for (int i = 1; i <= steps; i++)
            {
                Engine.Step();
                float t = (float)i / steps;
                var p = new Vector2(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t);
                ev.delta = new Vector2(p.x - ev.position.x, p.y - ev.position.y);
                ev.position = p;
                if (ev.pointerDrag == null) continue;
                float dx = p.x - from.x, dy = p.y - from.y;
                if (!ev.dragging && dx * dx + dy * dy >= DragThreshold * DragThreshold)
                {
                    Execute<IBeginDragHandler>(ev.pointerDrag, h => h.OnBeginDrag(ev));
                    ev.dragging = true;
                }
                if (!ev.dragging) continue;
                if (ev.pointerPress != ev.pointerDrag)
                {   // a drag cancels the press of another object: it gets its pointer-up now and no click
                    Execute<IPointerUpHandler>(ev.pointerPress, h => h.OnPointerUp(ev));
                    ev.eligibleForClick = false;
                    ev.pointerPress = null;
                }
                Execute<IDragHandler>(ev.pointerDrag, h => h.OnDrag(ev));
            }
            Engine.Step();
            ev.delta = Vector2.zero;
            Release(target, ev);
        }

        // Front-most active UI object under the screen point whose Graphic takes raycasts: the canvas with the highest
        // sortingOrder first, then later in hierarchy order.
        public static GameObject HitTest(Vector2 screenPos)
        {
            GameObject hit = null;
            int order = int.MinValue;
            foreach (var root in Engine.SceneRoots()) Visit(root.transform, screenPos, ref hit, ref order);
            return hit;
        }

        static void Visit(Transform t, Vector2 p, ref GameObject hit, ref int order)
        {
            if (!t.gameObject.activeSelf) return;
            var g = t.GetComponent<Graphic>();
            if (g != null && g.enabled && g.raycastTarget && t is RectTransform rt && Contains(rt, p))
            {
                int o = rt.GetComponentInParent<Canvas>()?.sortingOrder ?? 0;
                if (o >= order) { hit = t.gameObject; order = o; }
            }
            for (int i = 0; i < t.childCount; i++) Visit(t.GetChild(i), p, ref hit, ref order);
        }

        // A world-space canvas is seen through the main camera; the others are overlays, in screen pixels.
        static bool Contains(RectTransform rt, Vector2 p)
        {
            var canvas = rt.GetComponentInParent<Canvas>();
            if (canvas == null || canvas.renderMode != RenderMode.WorldSpace || Camera.main == null)
                return RectTransformUtility.RectangleContainsScreenPoint(rt, p, null);
            Vector3 local = rt.InverseTransformPoint(Camera.main.ScreenToWorldPoint(p));
            return rt.rect.Contains(new Vector2(local.x, local.y));
        }

        static void Press(GameObject target, PointerEventData ev)
        {
            ev.eligibleForClick = true;
            ev.delta = Vector2.zero;
            ev.pointerPress = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(ev))
                              ?? GetEventHandler<IPointerClickHandler>(target);
            ev.pointerDrag = GetEventHandler<IDragHandler>(target);
            if (ev.pointerDrag != null)
                Execute<IInitializePotentialDragHandler>(ev.pointerDrag, h => h.OnInitializePotentialDrag(ev));
        }

        static void Release(GameObject over, PointerEventData ev)
        {
            Execute<IPointerUpHandler>(ev.pointerPress, h => h.OnPointerUp(ev));
            if (ev.eligibleForClick && ev.pointerPress != null && ev.pointerPress == GetEventHandler<IPointerClickHandler>(over))
                Execute<IPointerClickHandler>(ev.pointerPress, h => h.OnPointerClick(ev));
            if (ev.dragging && ev.pointerDrag != null)
                Execute<IEndDragHandler>(ev.pointerDrag, h => h.OnEndDrag(ev));
            ev.eligibleForClick = false;
            ev.pointerPress = null;
            ev.pointerDrag = null;
            ev.dragging = false;
        }

        // Components of go that take T: all of them, except disabled Behaviours; none on an inactive object.
        static List<T> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (var c in go.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.enabled)) list.Add(h);
            return list;
        }

        // First object from go upward (go, its parent, ...) that has a handler for T.
        static GameObject GetEventHandler<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (var t = go == null ? null : go.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        // Calls every T handler on go; an exception in one is logged and the others still run. Returns go if it handled it.
        static GameObject Execute<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            var handlers = Handlers<T>(go);
            foreach (var h in handlers)
            {
                try { call(h); }
                catch (Exception e) { Engine.LogException(e); }
            }
            return handlers.Count > 0 ? go : null;
        }

        static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            var handler = GetEventHandler<T>(go);
            return handler == null ? null : Execute(handler, call);
        }

        // Screen point at the middle of target: its screen rect for UI objects, the main camera's view of it otherwise.
        static Vector2 ScreenCentre(GameObject target)
        {
            if (target.transform is RectTransform rt)
            {
                float sx = 1, sy = 1;
                for (Transform t = rt; t != null; t = t.parent) { sx *= t.localScale.x; sy *= t.localScale.y; }
                Vector3 pos = rt.position;
                return new Vector2(pos.x + rt.sizeDelta.x * (0.5f - rt.pivot.x) * sx,
                                   pos.y + rt.sizeDelta.y * (0.5f - rt.pivot.y) * sy);
            }
            var cam = Camera.main;
            if (cam != null)
            {
                Vector3 s = cam.WorldToScreenPoint(target.transform.position);
                return new Vector2(s.x, s.y);
            }
            return new Vector2(Screen.width / 2f, Screen.height / 2f);
        }
    }
}
