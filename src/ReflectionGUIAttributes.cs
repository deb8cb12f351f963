using System;

//Base attribute for all GUI Handler
[AttributeUsage(AttributeTargets.Field)]
public class ReflectionGUIField : Attribute
{

}

// Flag to ignore elements when building lookup map
[AttributeUsage(AttributeTargets.Class)]
public class IgnoreInAbstractLookup : Attribute
{

}

/// <summary>
/// Holds only the DrawElement delegate type.
/// </summary>
public abstract class ReflectionGUIAttributes {
	public delegate object DrawElement( IGuiItem p_item );
}
