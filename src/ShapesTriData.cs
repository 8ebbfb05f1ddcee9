using UnityEngine;

public partial class ShapesTriData
{
    /// <summary>
    /// Explicit parameterless constructor, so instances can be created with no arguments.
    /// </summary>
    public ShapesTriData()
    {

    }

    public static string[] TRI_DATA = {
    };

    public static int[] SHAPE_LIST = {
    };
}
