/*
 * Shows the clear screen: it sets the tier headline, floats the message with the caller's exit
 * callback, and after preDelay counts the shown score up from zero to the final value over
 * killDuring.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameClearDialog : MonoBehaviour {
    [SerializeField]
    private FloatingMessage message;

    [SerializeField]
    private Text tierText;
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text highScoreText;

    [SerializeField]
    private float preDelay;
    [SerializeField]
    private float killDuring;

    public void Float( int score, int highScore, System.Action OnExit ) {
        tierText.text = Translator.GetText( Tier.Challenger.ToString() ) + " Clear!".Fill( "white" );
        message.Float( OnExit );
        StartCoroutine( Floaing( score, highScore ) );
    }

    private IEnumerator Floaing( int score, int highScore ) {
        // D8 pads to eight digits, e.g. 1234 shows as 00001234; the score reads all zeros during
        // preDelay.
        scoreText.text = 0.ToString( "D8" );
        highScoreText.text = highScore.ToString( "D8" );

        yield return new WaitForSeconds( preDelay );

        int currentScore = 0;
        DOTween.To( () => currentScore, v => {
            currentScore = v;
            scoreText.text = currentScore.ToString( "D8" );
        }, score, killDuring );
    }
}
