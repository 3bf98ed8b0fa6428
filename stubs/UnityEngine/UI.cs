// Plain stand-in for the Unity engine's UI and event system: not the engine. Nothing is drawn;
// images, texts and buttons keep their state, and the host delivers pointer events (Host.cs).
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}

// The scripts name these two namespaces in using lines only.
namespace UnityEngine.SceneManagement
{
    static class SceneManagementNamespace
    {
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    static class GameCenterNamespace
    {
    }
}
