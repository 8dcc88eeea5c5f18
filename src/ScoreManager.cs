/*
 * Holds the running score and the best score, which is kept in PlayerPrefs and loaded by Reset,
 * and raises events when either changes. Reset must run before scoring so that the stored best
 * score is what gets compared against.
 */
using LUT;
using LUT.Events.Primitives;
using UnityEngine;

public class ScoreManager : Singleton<ScoreManager> {

    public int Score { get; private set; }
    public int HighScore { get; private set; }

    public bool HasNewHighScore { get; private set; }

    private const string HIGHSCORE = "HIGHSCORE";

    [Header("Events to invoke")]
    [SerializeField]
    private EventInt eventScoreUpdated;
    [SerializeField]
    private EventInt eventHighscoreUpdated;

    private void Awake() {
        base.Awake();
    }

    // Use this for initialization
    void Start() {
    }

    public void Reset() {
        Score = 0;
        HighScore = PlayerPrefs.GetInt(HIGHSCORE, 0);
        HasNewHighScore = false;
    }

    public void AddScore(int amount) {
        Score += amount;
        eventScoreUpdated.Invoke(Score);

        // HasNewHighScore tells whether this call took the score above the previous best.
        if (Score > HighScore) {
            UpdateHighScore(Score);
            HasNewHighScore = true;
        } else {
            HasNewHighScore = false;
        }

    }

    public void RemoveScore(int amount) {
        // Mathf.Abs makes this subtract whatever the sign of amount.
        Score -= Mathf.Abs(amount);
        eventScoreUpdated.Invoke(Score);

        if (Score > HighScore) {
            UpdateHighScore(Score);
            HasNewHighScore = true;
        } else {
            HasNewHighScore = false;
        }
    }

    public void UpdateHighScore(int newHighScore) {
        // Saves and announces only a strictly higher value, so an equal score leaves storage and
        // listeners untouched.
        if (newHighScore > HighScore) {
            HighScore = newHighScore;
            PlayerPrefs.SetInt(HIGHSCORE, HighScore);

            eventHighscoreUpdated.Invoke(HighScore);
        }
    }
}
