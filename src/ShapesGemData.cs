public class ShapesGemData
{
    public static string[] GEM_DATA = {
    };
}
