// Replacement for the maker's framework, written from its callers: Tweener_* helpers that build unstarted tweens of a node for Node.Sequence.
using System;
using DG.Tweening;
using UnityEngine;

namespace Melvero
{
    // "To" and relative tweens read their start value when they start, not when they are built.
    public static class Tweener_Move
    {
        public static Tween Move(this Node node, double duration, double x, double y, double z)
        {
            return new Tweener((float)duration, () =>
            {
                Vector3 from = node.transform.localPosition;
                Vector3 to = new Vector3((float)x, (float)y, (float)z);
                return t => node.transform.localPosition = from + (to - from) * t;
            });
        }

        public static Tween MoveBy(this Node node, double duration, double x, double y, double z)
        {
            return new Tweener((float)duration, () =>
            {
                Vector3 from = node.transform.localPosition;
                Vector3 by = new Vector3((float)x, (float)y, (float)z);
                return t => node.transform.localPosition = from + by * t;
            });
        }

        public static Tween MoveBy(this Node node, double duration, double x, double y) => MoveBy(node, duration, x, y, 0.0);
    }

    public static class Tweener_Scale
    {
        public static Tween Scale(this Node node, double duration, double s) => Scale(node, duration, s, s, s);

        public static Tween Scale(this Node node, double duration, double x, double y, double z)
        {
            return new Tweener((float)duration, () =>
            {
                Vector3 from = node.transform.localScale;
                Vector3 to = new Vector3((float)x, (float)y, (float)z);
                return t => node.transform.localScale = from + (to - from) * t;
            });
        }
    }

    public static class Tweener_Color
    {
        public static Tween Color(this Node node, double duration, UnityEngine.Color color)
        {
            return new Tweener((float)duration, () =>
            {
                UnityEngine.Color from = node.GetColor();
                return t => node.SetColor(
                    from.r + (color.r - from.r) * t,
                    from.g + (color.g - from.g) * t,
                    from.b + (color.b - from.b) * t,
                    from.a + (color.a - from.a) * t);
            });
        }

        public static Tween Color(this Node node, double duration, double r, double g, double b, double a)
        {
            return Color(node, duration, new UnityEngine.Color((float)r, (float)g, (float)b, (float)a));
        }

        public static Tween Fade(this Node node, double duration, double a)
        {
            return new Tweener((float)duration, () =>
            {
                float from = node.GetFade();
                return t => node.SetFade(from + (a - from) * t);
            });
        }
    }

    public static class Tweener_Rotate
    {
        public static Tween Rotate(this Node node, double duration, double z)
        {
            return new Tweener((float)duration, () =>
            {
                Vector3 angles = node.transform.localEulerAngles;
                // The short way round, as DOTween turns by default.
                double delta = ((z - angles.z) % 360 + 540) % 360 - 180;
                return t => node.SetRotation(angles.x, angles.y, angles.z + delta * t);
            });
        }
    }

    public static class Tweener_Delay
    {
        public static Tween Delay(this Node node, double duration) => new Tweener((float)duration, null);
    }

    public static class Tweener_Camera
    {
        public static Tween Field(this Node node, double duration, double fieldOfView)
        {
            return new Tweener((float)duration, () =>
            {
                Camera camera = node.GetComponent<Camera>();
                float from = camera.fieldOfView;
                return t => camera.fieldOfView = from + (float)(fieldOfView - from) * t;
            });
        }
    }

    public static class Tweener_Misc
    {
        public static Tween Name(this Node node, string name) => new Marker { name = name };

        public static Tween Loops(this Node node) => new Marker { endless = true };

        public static Tween Finish(this Node node, Action action) => Tweener.Callback(action);
    }
}
