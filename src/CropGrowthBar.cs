using UnityEngine;

/// <summary>
/// The bar over a crop: its child "Fill" grows along the bar's length with the crop's growth, and
/// markers show the phase thresholds.
/// </summary>
public class CropGrowthBar : MonoBehaviour {
    private const float BAR_LENGTH = 1.5f;

    private Transform _fill;

    public void Initialize(float[] markers) {
        _fill = ObjectUtils.GetChildByName(this.transform, "Fill");
        for (int i = 0; i < markers.Length; i++) {
            Transform marker = new GameObject("Marker").transform;
            marker.parent = this.transform;
            marker.position = this.transform.position + new Vector3(markers[i] * BAR_LENGTH, 0f, 0f);
        }
    }

    public void UpdateBar(float fraction) {
        _fill.localScale = new Vector3(Mathf.Clamp(fraction, 0f, 1f), 1f, 1f);
    }

    public void HideBar() {
        this.gameObject.SetActive(false);
    }
}
