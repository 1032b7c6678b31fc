/*
 * Drives one crop from planting to removal. Initialize places it on a soil tile with a random type
 * and a tilted, shrunken plant model. Each frame Update adds elapsed seconds to a growth total,
 * refreshes the growth bar and advances the phase from Sprouting to Budding, Ripening and Wilting
 * as the total passes each threshold. Grow adds extra growth on top of time. Collect or Eat takes
 * the crop out of that cycle, and Collect's tween ends by raising the removed event so a listener
 * can call Destroy.
 */
using DG.Tweening;
using UnityEngine;

public class Crop : MonoBehaviour {
    private const float BUDDING_THRESHOLD = 5f;
    private const float RIPENING_THRESHOLD = 16f;
    private const float WILTING_THRESHOLD = 19f;

    public const float GROWTH_GAIN_FROM_WATERING = 3f;
    public const float GROWTH_GAIN_FROM_FERTILIZING = 2f;

    [SerializeField]
    private GameObject[] _plants = new GameObject[5];
    private CropGrowthBar _cropGrowthBar;
    private float _growthAmount;

    private Transform _sproutTransform;
    private Transform _plantTransform;
    private Vector3 _plantOrigPosition;
    private Vector3 _plantOrigRotation;
    private Vector3 _plantOrigScale;

    #region Properties
    public CropPhase Phase { get; set; }
    public CropType Type { get; set; }

    public bool IsEatable { get { return (Phase != CropPhase.Eating); } }
    #endregion

    public event CropRemovedHandler CropRemovedEvent;

    public void Initialize(FieldTile soilTile) {
        this.transform.position = new Vector3(soilTile.XPos, 0f, soilTile.ZPos);
        _sproutTransform = ObjectUtils.GetChildByName(this.transform, "Sprout");
        _cropGrowthBar = GetComponentInChildren<CropGrowthBar>();
        // Bar marks are fractions of the wilting total: 5/19 ≈ 0.26, 16/19 ≈ 0.84 and 1, the same
        // scale as the value Update passes to UpdateBar.
        _cropGrowthBar.Initialize(new float[] { BUDDING_THRESHOLD / WILTING_THRESHOLD, RIPENING_THRESHOLD / WILTING_THRESHOLD, 1f });
        Phase = CropPhase.Sprouting;
        Type = DataUtils.GetRandomElementFromEnum<CropType>();
        // The random enum value is used directly as an index, so every CropType value must have a
        // prefab slot in _plants.
        GameObject plant = Instantiate(_plants[(int)Type]);
        _plantTransform = plant.transform;
        // The prefab's spawn position is kept as an offset: on budding the plant returns to the
        // crop's position plus this value.
        _plantOrigPosition = _plantTransform.position;
        _plantOrigRotation = _plantTransform.eulerAngles;
        _plantOrigScale = _plantTransform.localScale;
        _plantTransform.parent = this.transform;
        _plantTransform.position = this.transform.position + new Vector3(0.65f, 0.7f, -0.1f);
        _plantTransform.eulerAngles = _plantOrigRotation + new Vector3(0f, 10f, -40f);
        _plantTransform.localScale = _plantOrigScale * 0.8f;
    }

    private void Update () {
        _growthAmount += Time.deltaTime;
        _cropGrowthBar.UpdateBar(_growthAmount / WILTING_THRESHOLD);

        // Only one phase can change per frame, so a Grow that jumps past two thresholds still
        // takes two frames to show both. Collecting and Eating match no case, so those phases stay
        // fixed while growth keeps adding up.
        switch (Phase) {
            case CropPhase.Sprouting:
                if (_growthAmount > BUDDING_THRESHOLD) {
                    Phase = CropPhase.Budding;
                    _sproutTransform.gameObject.SetActive(false);
                    _plantTransform.position = this.transform.position + _plantOrigPosition;
                    _plantTransform.eulerAngles = _plantOrigRotation;
                    _plantTransform.localScale = _plantOrigScale;
                }
                break;
            case CropPhase.Budding:
                if (_growthAmount > RIPENING_THRESHOLD) {
                    Phase = CropPhase.Ripening;
                }
                break;
            case CropPhase.Ripening:
                if (_growthAmount > WILTING_THRESHOLD) {
                    Phase = CropPhase.Wilting;
                    _plantTransform.localScale = _plantOrigScale;
                    _plantTransform.gameObject.GetComponent<Renderer>().material.color = Color.black;
                }
                break;
        }
    }

    public void Grow(float deltaGrowth) {
        _growthAmount += deltaGrowth;
        GameManagers.Instance.SoundManager.PlaySound("SFX/sfx_crop_grow");
    }

    public void Collect(Vector3 targetPos) {
        Phase = CropPhase.Collecting;
        _cropGrowthBar.HideBar();
        transform.DOScale(1.5f, 1f);
        transform.DOMove(targetPos + new Vector3(0f, 3f, 0f), 1f).OnComplete(DispatchCropRemovedEvent);
    }

    public void Eat() {
        Phase = CropPhase.Eating;
        _cropGrowthBar.HideBar();
    }

    public void DispatchCropRemovedEvent() {
        if (CropRemovedEvent != null) {
            CropRemovedEvent.Invoke(this);
        }
    }

    public void Destroy() {
        Destroy(this.gameObject);
    }
}
