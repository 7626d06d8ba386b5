/*
 * Switches between three Animators, ball (ID 0), token (ID 1) and surprise ball (ID 2), enabling
 * the one that matches the ID and playing its state. StopAnimation sets the same enabled flags,
 * hides the ball sprite and then raises completeAnim so listeners know the sequence ended.
 */
using UnityEngine;

public class StartNextAnimation : MonoBehaviour {

    public event AnimationCompleted completeAnim;
    /// <summary>
    /// Raises the event only when a handler is subscribed, passing this object as the sender and
    /// null as the second argument.
    /// </summary>
    protected virtual void CompleteAnimation()
    {
        if (completeAnim != null)
            completeAnim(this, null);
    }

    public Animator ballObject;
    public Animator tokenObject;
    public Animator ballSurpriseObject;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The token has no Play call here; only the ball and the surprise ball start a named state.
    /// </summary>
    void PlayAnim(bool ball, bool ballSurprise)
    {
        if (ball)
        {
            ballObject.Play("Ball 1");
            
        }
        if (ballSurprise)
        {
            ballSurpriseObject.Play("BallOpen 1");
        }
    }

    public void StartAnimation(int objectID)
    {
        // An ID other than 0, 1 or 2 matches no branch, so nothing changes.
        bool ball = objectID == 0;
        bool ballSurprise = objectID == 2;
        bool token = objectID == 1;
        if (ball) {
            ballObject.gameObject.SetActive(ball);
            ballObject.enabled = ball;
            tokenObject.enabled = token;
            ballSurpriseObject.enabled = ballSurprise;
            ballObject.GetComponent<UISprite>().enabled = true;
            PlayAnim(ball, ballSurprise);
        }
        else if (token)
        {
            ballObject.enabled = ball;
            tokenObject.enabled = token;
            ballSurpriseObject.enabled = ballSurprise;
            PlayAnim(ball, ballSurprise);
            // For the token, the surprise-ball object is made active while its Animator stays
            // disabled, and the ball sprite is hidden.
            ballSurpriseObject.gameObject.SetActive(true);
            ballObject.GetComponent<UISprite>().enabled = false;
        }
        else if (ballSurprise)
        {
            ballObject.enabled = ball;
            tokenObject.enabled = token;
            ballSurpriseObject.enabled = ballSurprise;
            PlayAnim(ball, ballSurprise);
            ballSurpriseObject.gameObject.SetActive(true);
            ballObject.GetComponent<UISprite>().enabled = false;
            ballSurpriseObject.GetComponent<UISprite>().enabled = true;
        }
    }

    public void StopAnimation(int objectID)
    {
        ballObject.enabled = objectID == 0;
        tokenObject.enabled = objectID == 1;
        ballSurpriseObject.enabled = objectID == 2;
        // The ball sprite is hidden whatever the ID, before listeners are notified.
        ballObject.GetComponent<UISprite>().enabled = false;
        CompleteAnimation();
    }
}
