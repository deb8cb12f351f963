/// <summary>
/// An item of an editor list; Duplicate gives the copy added when the list grows.
/// </summary>
public interface IListGuiItem
{
    IListGuiItem Duplicate();
}
