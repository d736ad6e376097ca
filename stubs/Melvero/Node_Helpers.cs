// Replacement for the maker's framework, written from its callers: Node_* helpers that set a node's transform, colour, physics, camera and looks.
using UnityEngine;

namespace Melvero
{
    public static class Node_Position
    {
        public static void SetPosition(this Node node, double x, double y, double z)
        {
            node.transform.localPosition = new Vector3((float)x, (float)y, (float)z);
        }

        public static void SetPosition(this Node node, double x, double y)
        {
            SetPosition(node, x, y, node.transform.localPosition.z);
        }

        public static void SetPositionX(this Node node, double x)
        {
            Vector3 position = node.transform.localPosition;
            SetPosition(node, x, position.y, position.z);
        }

        public static float GetPositionX(this Node node) => node.transform.localPosition.x;

        public static float GetPositionY(this Node node) => node.transform.localPosition.y;
    }

    public static class Node_Scale
    {
        public static void SetScale(this Node node, double s) => SetScale(node, s, s, s);

        public static void SetScale(this Node node, double x, double y, double z)
        {
            node.transform.localScale = new Vector3((float)x, (float)y, (float)z);
        }

        public static void SetScaleX(this Node node, double x)
        {
            Vector3 scale = node.transform.localScale;
            SetScale(node, x, scale.y, scale.z);
        }

        public static float GetScaleX(this Node node) => node.transform.localScale.x;
    }

    public static class Node_Rotation
    {
        public static void SetRotation(this Node node, double x, double y, double z)
        {
            node.transform.localEulerAngles = new Vector3((float)x, (float)y, (float)z);
        }

        public static void SetRotation(this Node node, double z)
        {
            Vector3 angles = node.transform.localEulerAngles;
            SetRotation(node, angles.x, angles.y, z);
        }
    }

    // The colour lives on the camera's background, else on the sprite or the renderer's material, else on the node itself.
    public static class Node_Color
    {
        public static void SetColor(this Node node, Color color)
        {
            Camera camera = node.GetComponent<Camera>();
            SpriteRenderer sprite = node.GetComponent<SpriteRenderer>();
            Renderer renderer = node.GetComponent<Renderer>();
            if (camera != null)
                camera.backgroundColor = color;
            else if (sprite != null)
                sprite.color = color;
            else if (renderer != null)
                renderer.material.color = color;
            else
                node.color = color;
        }

        public static void SetColor(this Node node, double r, double g, double b, double a)
        {
            SetColor(node, new Color((float)r, (float)g, (float)b, (float)a));
        }

        public static Color GetColor(this Node node)
        {
            Camera camera = node.GetComponent<Camera>();
            SpriteRenderer sprite = node.GetComponent<SpriteRenderer>();
            Renderer renderer = node.GetComponent<Renderer>();
            if (camera != null)
                return camera.backgroundColor;
            if (sprite != null)
                return sprite.color;
            if (renderer != null)
                return renderer.material.color;
            return node.color;
        }

        public static void SetFade(this Node node, double a)
        {
            Color color = GetColor(node);
            color.a = (float)a;
            SetColor(node, color);
        }

        public static float GetFade(this Node node) => GetColor(node).a;
    }

    public static class Node_Misc
    {
        public static void SetParent(this Node node, Node parent, bool worldPositionStays)
        {
            node.transform.SetParent(parent.transform, worldPositionStays);
        }

        public static void SetTexture(this Node node, string path)
        {
            node.GetComponent<Renderer>().material.mainTexture = Resources.Load<Texture>(path);
        }

        public static void SetSprite(this Node node, Sprite sprite)
        {
            node.GetComponent<SpriteRenderer>().sprite = sprite;
        }

        public static void SetSize(this Node node, double width, double height)
        {
            SpriteRenderer sprite = node.GetComponent<SpriteRenderer>();
            if (sprite != null)
                sprite.size = new Vector2((float)width, (float)height);
            else
                node.GetComponent<Renderer>().material.mainTextureScale = new Vector2((float)width, (float)height);
        }
    }

    public static class Node_Physics
    {
        public static void SetVelocity(this Node node, double x, double y, double z)
        {
            node.GetComponent<Rigidbody>().velocity = new Vector3((float)x, (float)y, (float)z);
        }

        public static void SetVelocityY(this Node node, double y)
        {
            Vector3 velocity = node.GetComponent<Rigidbody>().velocity;
            SetVelocity(node, velocity.x, y, velocity.z);
        }

        public static float GetVelocityX(this Node node) => node.GetComponent<Rigidbody>().velocity.x;

        public static float GetVelocityY(this Node node) => node.GetComponent<Rigidbody>().velocity.y;

        public static float GetVelocityZ(this Node node) => node.GetComponent<Rigidbody>().velocity.z;

        public static void SetSimulate(this Node node, bool simulate)
        {
            node.GetComponent<Rigidbody>().isKinematic = !simulate;
        }
    }

    public static class Node_Trail
    {
        public static void ClearTrail(this Node node) => node.GetComponent<TrailRenderer>().Clear();
    }

    public static class Node_Camera
    {
        public static void SetField(this Node node, double fieldOfView)
        {
            node.GetComponent<Camera>().fieldOfView = (float)fieldOfView;
        }

        public static void SetRenderTexture(this Node node, RenderTexture texture)
        {
            node.GetComponent<Camera>().targetTexture = texture;
        }
    }
}
