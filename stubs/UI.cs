// A plain stand-in for the Unity engine, which cannot run here: the UI members that the game's
// scripts call.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;

    public override string ToString() => $"Text \"{text}\"";
}

public class Slider : Component
{
    public float value;

    public override string ToString() => $"Slider {value}";
}

public class Image : Component
{
    public Sprite sprite;

    public override string ToString() => $"Image {sprite?.name}";
}
