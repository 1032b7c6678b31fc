/// <summary>
/// Callback signature that receives the crop being removed.
/// </summary>
public delegate void CropRemovedHandler(Crop crop);
