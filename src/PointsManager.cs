/*
 * Turns a scoring grade into score. Each Add or Remove method sets CurrentPoints to that grade's
 * configured base, multiplies it by the current level and passes the result to ScoreManager. For
 * example, 20 good points at level 3 add 60 to the score.
 */
using LUT;
using UnityEngine;

public class PointsManager : Singleton<PointsManager> {

    [Header("Configuration Points:")]
    [SerializeField]
    private int _veryBadPoints = -15;

    [SerializeField]
    private int _badPoints = 5;

    [SerializeField]
    private int _goodPoints = 20;

    [SerializeField]
    private int _veryGoodPoints = 80;

    [SerializeField]
    private int _perfectPoints = 200;

    [SerializeField]
    private int _ultraPerfectPoints = 1500;

    public int CurrentPoints { get => _currentPoints; private set => _currentPoints = value; }

    private int _currentPoints;
    private int _initialValue;


    // Use this for initialization
    void Start() {
        Reset();
    }

    /// <summary>
    /// Only clears the score through ScoreManager; CurrentPoints is overwritten on the next award
    /// anyway.
    /// </summary>
    public void Reset() {
        ScoreManager.Instance.Reset();
    }

    public void RemovePoints() {
        // The base is negative, but RemoveScore subtracts its absolute value, so the sign makes no
        // difference: −15 at level 2 removes 30.
        CurrentPoints = _veryBadPoints;
        LevelMultiplyPoints();
        ScoreManager.Instance.RemoveScore(CurrentPoints);
    }

    public void AddBadPoints() {
        CurrentPoints = _badPoints;
        LevelMultiplyPoints();
        ScoreManager.Instance.AddScore(CurrentPoints);
    }

    public void AddGoodPoints() {
        CurrentPoints = _goodPoints;
        LevelMultiplyPoints();
        ScoreManager.Instance.AddScore(CurrentPoints);
    }

    public void AddVeryGoodPoints() {
        CurrentPoints = _veryGoodPoints;
        LevelMultiplyPoints();
        ScoreManager.Instance.AddScore(CurrentPoints);
    }

    public void AddPerfectPoints() {
        CurrentPoints = _perfectPoints;
        LevelMultiplyPoints();
        ScoreManager.Instance.AddScore(CurrentPoints);
    }

    public void AddUltraPerfectPoints() {
        CurrentPoints = _ultraPerfectPoints;
        LevelMultiplyPoints();
        ScoreManager.Instance.AddScore(CurrentPoints);
    }

    public void LevelMultiplyPoints() {
        // CurrentPoints must already hold the base; this overwrites it with the level-scaled
        // amount.
        CurrentPoints *= LevelManager.Instance.CurrentLevel;
    }

}
