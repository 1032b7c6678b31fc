using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Match-wide HUD: countdown, per-player panels and the end-of-match winner popup.
/// </summary>
public class GameHud : MonoBehaviour
{
    List<Farmer> _farmers;

    //HUD elements
    PlayerHud[] _playerHuds;
    TextMeshProUGUI _timerText;
    Transform _victoryPopup;
    TextMeshProUGUI _victoryText;

    //startup, one-time stuff (NOT Start(), the actual unity method)
    public void Initialize(List<Farmer> farmers)
    {
        _farmers = farmers;

        //gathering hud components
        _playerHuds = GetComponentsInChildren<PlayerHud>();
        _timerText = ObjectUtils.GetChildByName(transform, "Timer").GetComponent<TextMeshProUGUI>();
        _victoryPopup = ObjectUtils.GetChildByName(transform, "Victory");

        Transform victoryTextTransform = ObjectUtils.GetChildByName(_victoryPopup, "WinnerText");
        _victoryText = victoryTextTransform.GetComponentInChildren<TextMeshProUGUI>();

        _victoryPopup.localScale = Vector3.zero; //set to 0 and hide pop up at the beginning

        //setting up the player huds
        for (int i = 0; i < _playerHuds.Length; i++)
        {
            // A panel gets a farmer only if its object is named for its slot, e.g. index 0 must be
            // "PlayerHud1"; otherwise it stays uninitialized.
            if (_playerHuds[i] && _playerHuds[i].gameObject.name == "PlayerHud" + (i + 1)) //1st iter: "PlayerHud" + 1
            {
                // Assumes at least as many farmers as matching panels, or indexing throws.
                _playerHuds[i].Initialize(_farmers[i]);
            }
        }
    }

    public void UpdateTimer(float time)
    {
        // Rounds up so 0.2 seconds still shows "1"; negative time is clamped to "0".
        _timerText.text = Mathf.Max(0, Mathf.CeilToInt(time)).ToString();
    }

    /// <summary>
    /// The sign alone decides the winner: positive means player 1, negative player 2, exactly zero
    /// a tie.
    /// </summary>
    public void ShowVictoryPopup(float moneyRatio)
    {
        if (moneyRatio > 0f)
        {
            _victoryText.text = "Player 1 wins!";
        }
        else if (moneyRatio < 0f)
        {
            _victoryText.text = "Player 2 wins!";
        } 
        else
        {
            _victoryText.text = "Tied game!";
        }

        // Grows the popup from the zero scale set in Initialize over one second.
        _victoryPopup.DOScale(Vector3.one, 1f); //scale in pop up and display it
    }
}
