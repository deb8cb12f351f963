/// <summary>
/// Marks a class that the reflection editor GUI draws field by field.
/// </summary>
public interface IGuiItem
{
}
