/*
 * Turns the end of a SpringPanel movement on the scroll view into a directional callback. Update
 * notices when the spring becomes enabled, records the start position and stops CycleGrid
 * dragging; when the spring is disabled again, it compares the target with that position and calls
 * the matching up, down, left or right delegate. A 0.2 s cooldown, restarted on enable and at each
 * spring start, delays the callback. Afterwards the drag effect drops its spring for 0.8 s.
 */
using UnityEngine;

using Game.Scene.Common;

public class SpringList : MonoBehaviour 
{
    private SpringPanel springPanel;
    private bool springStart = false;
    private bool isY = true;
    private UIScrollView scrollView;
    private Vector3 lastPos;
    private SpringDirection direction;
    private bool canTrigger = true;
    private float triggerInterval = 0.2f; //Every triggerInterval seconds can trigger
    private float counter = 0; //count for triggerInterval
    public CycleGrid cycleGrid;

    public delegate void OnSpringEndDelegate();
    public OnSpringEndDelegate OnspringDownEnd = null;
    public OnSpringEndDelegate OnspringUpEnd = null;
    public OnSpringEndDelegate OnspringLeftEnd = null;
    public OnSpringEndDelegate OnspringRightEnd = null;

    void OnEnable()
    {
        // Re-enabling, as RankPanel's EnableDrag does, restarts the cooldown and forgets any
        // spring in progress.
        this.canTrigger = false;
        this.counter = 0;
        this.springStart = false;
    }

	// Use this for initialization
	void Start () 
    {
        this.scrollView = GetComponent<UIScrollView>();
        if (this.scrollView == null)
        {
            MyDebug.LogError("there is no scroll view exist!");
            Destroy(this);
        }

        if (this.scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            isY = false;
        }

	    // A SpringPanel is added if missing and starts disabled, so the first time Update sees it
	    // enabled marks a spring start.
	    this.springPanel = GetComponent<SpringPanel>();
        if(springPanel == null)
        {
            springPanel = gameObject.AddComponent<SpringPanel>();
        }
        springPanel.enabled = false;
	}

    void Update()
    {
        if (!this.canTrigger)
        {
            this.counter += Time.deltaTime;
            if (this.counter >= this.triggerInterval)
            {
                this.canTrigger = true;
                this.counter = 0;
            }
        }

        if (springStart)
        {
            if (!springPanel.enabled)
            {
                // While the cooldown runs, springStart stays true and the check repeats on the
                // next frame.
                if (!this.canTrigger)
                {
                    return;
                }
                // Vertically, a negative y delta counts as Down, e.g. from y 300 to 250;
                // horizontally, a negative x delta counts as Right.
                if (isY)
                {
                    direction = (springPanel.target - lastPos).y < 0 ? SpringDirection.Down : SpringDirection.Up;
                }
                else
                {
                    direction = (springPanel.target - lastPos).x < 0 ? SpringDirection.Right : SpringDirection.Left;
                }
                switch (direction)
                {
                    case SpringDirection.Up:
                        if (OnspringUpEnd != null)
                        {
                            OnspringUpEnd();
                        }
                        break;
                    case SpringDirection.Down:
                        if (OnspringDownEnd != null)
                        {
                            OnspringDownEnd();
                        }
                        break;
                    case SpringDirection.Left:
                        if (OnspringLeftEnd != null)
                        {
                            OnspringLeftEnd();
                        }
                        break;
                    case SpringDirection.Right:
                        if (OnspringRightEnd != null)
                        {
                            OnspringRightEnd();
                        }
                        break;
                }
                // Uses Momentum without spring for 0.8 s, after which ResetEffect restores
                // MomentumAndSpring.
                this.scrollView.dragEffect = UIScrollView.DragEffect.Momentum;
                Invoke("ResetEffect", 0.8f);
                springStart = false;
            }
        }
        else
        {
            if (springPanel.enabled)
            {
                springStart = true;
                this.canTrigger = false;
                lastPos = transform.localPosition;
                this.cycleGrid.DisableDrag();
            }
        }
    }

    void ResetEffect()
    {
        this.scrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
    }
}
