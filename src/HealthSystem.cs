using UnityEngine;

public class HealthSystem : ScrollBarEssentials
{

    //First is bar dimensions, second is if the scroll bar is vertical, third is bar background, fourth is slider background, fifth is rotation
    public HealthSystem(Rect sb_dimen, bool vbar, Texture sb_bt, Texture st, float rot): base (sb_dimen, vbar, sb_bt, st, rot)
    {
    }

    //In the initialize we set the starting value
    public void Initialize()
    {
        this.current_value = 200.0f;
        this.max_value = 200.0f;
    }
    
    //Here we will update all values that must be updated
    //The x and y values here are the positions that it will follow
    public void Update(int x, int y)
    {

        // Clamping happens only here, so a value that ProcessValue pushes below zero or past the
        // maximum stays out of range until the next Update.
        if(this.current_value < 0)
        {
            this.current_value = 0;
        }
        else if(this.current_value >= this.max_value)
        {
            this.current_value = this.max_value;
        }


        // update
        ScrollBarDimens = new Rect(x - ScrollBarDimens.width / 2, y - ScrollBarDimens.height, ScrollBarDimens.width, ScrollBarDimens.height);


        //Following values are for rotation

        this.pivotVector.x = ScrollBarDimens.x + ScrollBarDimens.width / 2.0f;
        // The pivot is read from the rect just moved, so it must come after the reposition. For
        // example, x 250 and width 100 give a pivot x of 300.
        this.pivotVector.y = ScrollBarDimens.y + ScrollBarDimens.height / 2.0f;
    }

    //For Increment fuction
    public override void IncrimentBar(float value)
    {
        //Continue to process vlaues
        base.ProcessValue(value);
    }

}
