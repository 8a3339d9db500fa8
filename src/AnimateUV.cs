/*
 * Scrolls a UI texture's UV rect every physics step by rate × fixed timestep × speed, with
 * setSpeed choosing speed from a timer value.
 */
using UnityEngine;

public class AnimateUV : MonoBehaviour {

	public UITexture xTexture;
	public Vector2 uvAnimationRate = new Vector2( -0.01f, 0.0f );
	public float speed = 0.002f;

	void FixedUpdate(){

		if( xTexture != null ){

			Vector2 uvOffset = Vector2.zero;

			// E.g. rate (-0.01, 0), fixedDeltaTime 0.02 and speed 0.1 shift x by -0.00002 per
			// step.
			uvOffset = uvAnimationRate * Time.fixedDeltaTime * speed;

			Rect r = xTexture.uvRect;
			r.x += uvOffset.x;
			r.y += uvOffset.y;
			xTexture.uvRect = r;

		}
		
	}
    public void setSpeed(double currentTimer)
    {
        // Thresholds halve each step and smaller timers give faster scrolling: 0.3 gives 0.1, 0.1
        // gives 0.6, and 0 or below gives 1.25.
        if (currentTimer >= 0.25)
        {
            speed = 0.1f;
        }
        else if(currentTimer >= 0.125)
        {
            speed = 0.3f;
        }
        else if (currentTimer >= 0.0625)
        {
            speed = 0.6f;
        }
        else if (currentTimer >= 0.03125)
        {
            speed = 0.9f;
        }
        else
        {
            speed = 1.25f;
        }
    }
}
