/// <summary>
/// Orders a crop's life stages, from sprouting through wilting to collected and eaten.
/// </summary>
public enum CropPhase
{
    Sprouting, Budding, Ripening, Wilting, Collecting, Eating
}
