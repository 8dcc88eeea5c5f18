/*
 * Tracks the current level, stored in PlayerPrefs, and the number of successful drops made in it.
 * Reset reloads the level and derives the step goal as _initialLevelStep plus
 * _increaseStepsByLevel per level; for example, 4 + 2 × 3 = 10 at level 3. AddStep counts drops,
 * VerifyEndLevel reports when the goal is reached, and AddLevel advances the level and saves it.
 */
using LUT;
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : Singleton<LevelManager> {


    [SerializeField] private int initialLevel = 1;
    [Space]
    [SerializeField]
    private int _initialLevelStep = 4;
    [SerializeField]
    private int _increaseStepsByLevel = 2;

    public int CurrentLevel { get => _currentLevel; private set => _currentLevel = value; }

    [Space]
    [SerializeField]
    private int _currentLevel;
    [SerializeField]
    private int _nextLevel;

    public int NextLevel { get => _nextLevel; private set => _nextLevel = value; }

    [Space]
    [SerializeField]
    private int _totalLevelSteps;



    public int TotalLevelSteps { get => _totalLevelSteps; private set => _totalLevelSteps = value; }

    [SerializeField]
    private int _currentStep;

    public int CurrentStep { get => _currentStep; private set => _currentStep = value; }

    private const string PPK_CURRENTLEVEL = "GAME_CURRENTLEVEL";
    private const string PPK_NEXTLEVEL = "GAME_NEXTLEVEL";

    [Space]
    [SerializeField]
    private bool _completedLevel = false;

    public bool CompletedLevel { get => _completedLevel; private set => _completedLevel = value; }

    public List<Sprite> backgrounds;

    public List<Color> backgroundColorList;




    void Start() {
        Reset();
    }

    // Update is called once per frame
    void Update() {

    }



    public bool VerifyEndLevel() {


        // Latched by CompletedLevel: the first call at or past the goal clamps the count and
        // returns true, and later calls return false until Reset.
        if (_currentStep >= TotalLevelSteps && !CompletedLevel) {
            _currentStep = TotalLevelSteps;
            CompletedLevel = true;
            return true;

        }
        return false;
    }

    public void Reset() {
        // Falls back to initialLevel when nothing is stored, and NextLevel falls back to the level
        // after it.
        CurrentLevel = PlayerPrefs.GetInt(PPK_CURRENTLEVEL, initialLevel);
        NextLevel = PlayerPrefs.GetInt(PPK_NEXTLEVEL, CurrentLevel + 1);
        CompletedLevel = false;

        _currentStep = 0;

        CalculateTotalLevelSteps();
    }

    public void CalculateTotalLevelSteps() {
        TotalLevelSteps = _initialLevelStep + (_increaseStepsByLevel * CurrentLevel);
    }

    public void AddLevel() {
        // Saved immediately, so the next Reset loads the new level.
        CurrentLevel += 1;
        NextLevel = CurrentLevel + 1;
        PlayerPrefs.SetInt(PPK_CURRENTLEVEL, CurrentLevel);
        PlayerPrefs.SetInt(PPK_NEXTLEVEL, NextLevel);
    }

    public void AddStep() {
        _currentStep++;
    }

    // Método debug para remover do playerPrefs
    public void RemovePlayerPrefs() {
        // Changes only the stored values; the in-memory level changes on the next Reset.
        PlayerPrefs.SetInt(PPK_CURRENTLEVEL, 1);
        PlayerPrefs.SetInt(PPK_NEXTLEVEL, 2);
    }

}
