/*
 * Keeps the round's score and money and mirrors them into optional Text labels. Money is also
 * added to the persistent PlayerWarehouse balance, while the score lives only for the round.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameHUD : MonoBehaviour 
{
    [SerializeField]
    private Text scoreText;

    [SerializeField]
    private Text moneyText;

    public int Score { get; private set; }
    public int Money { get; private set; }

    void Start()
    {
        Score = 0;
        // Adding zero just refreshes the label to show 0.
        this.AddScore (0);

        Money = 0;
        this.AddMoney (0);
    }

    public void AddScore(int scoreAddition)
    {
        Score += scoreAddition;
        if(scoreText != null)
        {
            scoreText.text = Score.ToString ();
        }
    }

    public void AddMoney(int moneyAddition)
    {
        Money += moneyAddition;
        PlayerWarehouse.PlayerMoney += moneyAddition;

        if(moneyText != null)
        {
            moneyText.text = Money.ToString ();
        }
    }
}
