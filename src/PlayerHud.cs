/*
 * Shows one farmer's hearts, energy bar, money bar and animal icon. Initialize binds the farmer,
 * subscribes to its health and money events and looks up any Inspector references left empty; it
 * must run before Update, which reads the farmer every frame. The events set the visible hearts
 * and the money target, Update eases the money bar toward that target, and OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerHud : MonoBehaviour
{
    Farmer _farmer;
    [SerializeField] GameObject[] _hearts = new GameObject[Farmer.MAX_HEALTH];
    [SerializeField] Sprite[] _animalSprites = new Sprite[6];
    [SerializeField] Image _animalIcon;
    [SerializeField] Slider _energySlider;
    [SerializeField] Image _energyFill;
    [SerializeField] Gradient _energyGradient;
    [SerializeField] Slider _moneySlider;
    [SerializeField] TextMeshProUGUI _moneyText;

    int _targetMoney;

    public void Initialize(Farmer farmer)
    {
        _farmer = farmer; //assigns farmer that HUD belongs to
        
        //event handling
        _farmer.HealthChangedEvent += OnHealthChanged;
        _farmer.MoneyChangedEvent += OnMoneyChanged;

        //choose correct animal icon
        for (int i = 0; i < _animalSprites.Length; i++)
        {
            // The first sprite whose name contains the class name is used; with no match the icon
            // keeps whatever sprite it already had.
            if (_animalSprites[i].name.Contains(farmer.CharClass))
            {
                _animalIcon.sprite = _animalSprites[i];
                break;
            }
        }

        //create references
        if (_energySlider == null)
        {
            _energySlider = ObjectUtils.GetChildByName(transform, "Energy").GetComponentInChildren<Slider>();
        }
        
        // This lookup must come after the energy slider is resolved, because the fill is searched
        // for under that slider's transform.
        if (_energyFill == null)
        {
            _energyFill = ObjectUtils.GetChildByName(_energySlider.transform, "Fill").GetComponent<Image>();
        }

        if (_moneySlider == null)
        {
            _moneySlider = ObjectUtils.GetChildByName(transform, "Money").GetComponentInChildren<Slider>();
        }

        if (_moneyText == null)
        {
            _moneyText = ObjectUtils.GetChildByName(transform, "Money").GetComponentInChildren<TextMeshProUGUI>();
        }
    }

    void Update()
    {
        // Energy is divided by its maximum, so an energy of 20 fills half the bar.
        _energySlider.value = _farmer.Energy / Farmer.MAX_ENERGY;
        _energyFill.color = _energyGradient.Evaluate(_energySlider.normalizedValue);

        // Moves a fraction of the remaining gap each frame: at 0.02 seconds per frame the factor
        // is 0.06, so going from 0 toward 50 the bar gains 3.
        _moneySlider.value = Mathf.Lerp(_moneySlider.value, _targetMoney, Time.deltaTime * 3f); //smoothing the animation
    }

    void OnMoneyChanged(Farmer farmer, int money)
    {
        _targetMoney = money;
        _moneyText.text = "$" + money + " / $100";

    }

    void OnHealthChanged(Farmer farmer, int health)
    {
        for (int i = 0; i < _hearts.Length; i++)
        {
            // A health of 2 turns on hearts 0 and 1 and hides every later heart.
            _hearts[i].SetActive(i < health);
        }
    }

    void OnDestroy()
    {
        _farmer.HealthChangedEvent -= OnHealthChanged;
        _farmer.MoneyChangedEvent -= OnMoneyChanged;
    }
}
