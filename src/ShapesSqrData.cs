public class ShapesSqrData
{
    public static string[] SQR_DATA = {
    };
}
