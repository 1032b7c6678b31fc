/// <summary>
/// Names the five kinds of crop that can be grown.
/// </summary>
public enum CropType
{
    Melon, Pumpkin, Tomato, Carrot, Cabbage
}
