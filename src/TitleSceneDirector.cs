/*
 * Shows a sequence of title pages, one per start press, then opens character select.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleSceneDirector : SceneDirector {
    private const float TIME_BETWEEN_PAGES = 1f;
    [SerializeField]
    private Image _image;
    [SerializeField]
    private List<Sprite> _sourceImages;
    private int _currPage;
    private float _startTimer;

    void Start() {
        _currPage = 0;
        _startTimer = TIME_BETWEEN_PAGES;
        GameManagers.Instance.SoundManager.PlayUniqueSound("Music/bgm_menu", 1f, true);
    }

    // Update is called once per frame
    void Update() {
        // Each accepted press resets a one-second lockout. With N sprites, presses 1 to N show
        // them in order and press N+1 loads the next scene.
        _startTimer -= Time.deltaTime;
        if (_startTimer < 0f && CheckStartPressed()) {
            GameManagers.Instance.SoundManager.PlaySound("SFX/sfx_ui_confirm");
            _startTimer = TIME_BETWEEN_PAGES;
            if (_currPage < _sourceImages.Count) {
                _image.sprite = _sourceImages[_currPage];
                _currPage++;
            } else {
                SceneHelper.OpenScene("CharacterSelectScene");
            }
        }
    }
}
