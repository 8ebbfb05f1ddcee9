using UnityEngine;

public partial class ShapesHexData
{
    /// <summary>
    /// Empty constructor; instances start with no shape data set.
    /// </summary>
    public ShapesHexData()
    {
        
    }

    public static string[] HEX_DATA = {
    };
}
