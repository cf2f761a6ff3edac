/// <summary>
/// Marks a component that has its own inspector in the editor; the game reads nothing through it.
/// </summary>
public interface CustomInspectorHelper
{
}
