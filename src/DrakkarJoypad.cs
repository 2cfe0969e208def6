/*
 * Maps game and menu actions onto three pad families, reading MOGA through Moga_Input and NVIDIA
 * SHIELD or PS3 through Unity joystick buttons and axes, with CurrentController choosing the
 * mapping in each query. StartCheckingForController runs a polling coroutine that sets JoyPad,
 * CurrentController and Pro_Controller and sends Joy_YES or Joy_NO to Game_SC.instance when one
 * exists. GetUp, GetDown, GetLeft and GetRight turn analog or d-pad input into single presses
 * through the navigationSnap latches. Melee, Activate and GetPause fall back to keyboard bindings
 * through DrakkarInput when no pad is active.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using Drakkar;

public class DrakkarJoypad
{
/// <summary>
/// X360 and IPHONE have no case in any switch below, so they behave like NONE.
/// </summary>
public enum CONTROLLERS
{
    NONE = 0,
    X360,
    PS3,
    MOGA,
    IPHONE,
    NVIDIA_SHIELD,
}

public static bool Controls_Shown;
/// <summary>
/// Gates the menu queries and the pressed-action queries; when it is false, Melee, Activate and
/// GetPause read keyboard bindings instead.
/// </summary>
public static bool JoyPad = false;
public static bool Pro_Controller;
/// <summary>
/// Starts as NONE and is set only by CheckForControllers and SetControllerType.
/// </summary>
public static CONTROLLERS CurrentController;



/// <summary>
/// Edge latches, vertical for GetUp and GetDown, horizontal for GetLeft and GetRight: -1 or 1
/// while a direction is held past 0.7, 0 once it is released.
/// </summary>
static float navigationSnap, navigationSnapH;


/// <summary>
/// Writes the first joystick name, ten named axes and the held state of joystick buttons 0 to 18
/// into the DrakkarConsole watch list, overwriting the same keys on each call.
/// </summary>
private void ExposeValues()
{
	int i = 0;
	
	if(Input.GetJoystickNames().Length>0)
		DrakkarConsole.Expose("Detected:", Input.GetJoystickNames()[0]);
	
		DrakkarConsole.Expose("axis 1:", Input.GetAxis("Horizontal").ToString());
		DrakkarConsole.Expose("axis 2:", Input.GetAxis("Vertical").ToString());
		DrakkarConsole.Expose("axis 3:", Input.GetAxis("iOS_AttH").ToString());
		DrakkarConsole.Expose("axis 4:", Input.GetAxis("iOS_AttV").ToString());
		DrakkarConsole.Expose("axis 5:", Input.GetAxis("Axis5").ToString());
		DrakkarConsole.Expose("axis 6:", Input.GetAxis("Axis6").ToString());
		DrakkarConsole.Expose("axis 7:", Input.GetAxis("Axis7").ToString());
		DrakkarConsole.Expose("axis 8:", Input.GetAxis("Axis8").ToString());
		DrakkarConsole.Expose("axis 9:", Input.GetAxis("Axis9").ToString());
		DrakkarConsole.Expose("axis 10:", Input.GetAxis("Axis10").ToString());
		
		for(i=0; i<19; i++)
		DrakkarConsole.Expose("butt "+i+":", Input.GetKey("joystick button "+i.ToString().Trim()).ToString());
		
}


/// <summary>
/// For MOGA the page turns on release of R1 (GetKeyUp); the other pads fire on press.
/// </summary>
public static bool GetNextPage()
{
    if (JoyPad)
    {
        switch (CurrentController)
        {
            case CONTROLLERS.MOGA:
                return(Moga_Input.GetKeyUp(Moga_ControllerManager.instance.p1ButtonR1));
                break;

            case CONTROLLERS.NVIDIA_SHIELD :
            return (Input.GetKeyDown("joystick button 7"));
            break;

            case CONTROLLERS.PS3 :
            return (Input.GetKeyDown("joystick button 11"));
            break;
        }
    }

    return(false);
}

public static bool GetPrevPage()
{
    if (JoyPad)
    {
        switch (CurrentController)
        {
            case CONTROLLERS.MOGA:
                return(Moga_Input.GetKeyUp(Moga_ControllerManager.instance.p1ButtonL1));
                break;

            case CONTROLLERS.NVIDIA_SHIELD :
            return (Input.GetKeyDown("joystick button 6"));
            break;

            case CONTROLLERS.PS3 :
            return (Input.GetKeyDown("joystick button 10"));
            break;
        }
    }

    return(false);
}


/// <summary>
/// Gives the same result as GetTrapDrop, which also checks JoyPad.
/// </summary>
public static bool GetYButton()
{
	if(JoyPad)
	{
	return GetTrapDrop();
	}
	
	return false;
}


/// <summary>
/// MOGA accepts either A or Select, each on release.
/// </summary>
public static bool GetConfirm()
{
    if (JoyPad)
    {
        switch (CurrentController)
        {
            case CONTROLLERS.MOGA:
                return (Moga_Input.GetKeyUp(Moga_ControllerManager.instance.p1ButtonA) || Moga_Input.GetKeyUp(Moga_ControllerManager.instance.p1ButtonSelect));
                break;

            case CONTROLLERS.NVIDIA_SHIELD :
            	return (Input.GetKeyDown("joystick button 0"));
            	break;

            case CONTROLLERS.PS3 :
            	return (Input.GetKeyDown("joystick button 14"));
            	break;
        }
    }

    return(false);
}

/// <summary>
/// On NVIDIA SHIELD this fires on button release, on PS3 on press.
/// </summary>
public static bool GetBack()
{
    if (JoyPad)
    {
        switch (CurrentController)
        {
            case CONTROLLERS.MOGA:
                return(Moga_Input.GetKeyUp(Moga_ControllerManager.instance.p1ButtonB));
                break;

            case CONTROLLERS.NVIDIA_SHIELD :
            	return(Input.GetKeyUp( "joystick button 1"));
            	break;
            	
            case CONTROLLERS.PS3 :
            	return(Input.GetKeyDown( "joystick button 13"));
            	break;
        }
    }

    return(false);
}


/// <summary>
/// Turns a held direction into one true per push. Example: an axis of -0.9 with navigationSnap at 0
/// sets it to -1 and returns true. While the axis stays below -0.7, later calls return false. Once
/// it rises above -0.7 the latch returns to 0 and the next push fires again. Negative values mean
/// up, and a fresh d-pad press on MOGA or button 4 on PS3 forces -1. The latch clears only when
/// this method runs during the release.
/// </summary>
public static bool GetUp()
{
	float up = 0;
	
	if (JoyPad)
	{
	    switch(CurrentController)
	    {
	        case CONTROLLERS.MOGA :
	        	up = Moga_Input.GetAxis("Vertical");
	        	if(Moga_Input.GetKeyDown(Moga_ControllerManager.instance.p1ButtonDPadUp))
	            up = -1;
	            
            break;
            
        case CONTROLLERS.NVIDIA_SHIELD :
        	// The stick and Axis6 are summed, so either source can cross -0.7 alone while the
        	// other rests at 0.
        	up = (Input.GetAxis("Vertical") + Input.GetAxis("Axis6"));
        	break;
        	
        case CONTROLLERS.PS3 :
        	up = Input.GetAxis("Vertical");
        	if(Input.GetKeyDown("joystick button 4"))
        	up = -1;
        	break;
	    }
	    
	    if(navigationSnap<0)
	    {
	    navigationSnap = (up>-.7f)?0:-1;
	    }else
	    if(up<-.7f)
	    {
	    navigationSnap = -1;
	    return(true);
	    }
	    
	}
return(false);
}

/// <summary>
/// Mirrors GetUp for values above 0.7, clearing only a positive latch in the shared navigationSnap.
/// </summary>
public static bool GetDown()
{
	float down = 0;
	
	if (JoyPad)
	{
	    switch(CurrentController)
	    {
	        case CONTROLLERS.MOGA :
	        	down = Moga_Input.GetAxis("Vertical");
	        	if(Moga_Input.GetKeyDown(Moga_ControllerManager.instance.p1ButtonDPadDown))
	            down = 1;
	            
            break;
            
        case CONTROLLERS.NVIDIA_SHIELD :
        	down = (Input.GetAxis("Vertical") + Input.GetAxis("Axis6"));
        	break;
        	
        case CONTROLLERS.PS3 :
        	down = Input.GetAxis("Vertical");
        	if(Input.GetKeyDown("joystick button 6"))
        	down = 1;
        	break;
	    }
	
	if(navigationSnap>0)
	{
	navigationSnap = (down<.7f)?0:1;
	}else
	if(down>.7f)
	{
	navigationSnap = 1;
	return(true);
	}
	
	
	}
return(false);
}

/// <summary>
/// Horizontal version of GetUp using navigationSnapH; on NVIDIA, Axis5 is added to the stick.
/// </summary>
public static bool GetLeft()
{
	float left = 0;
	
	if (JoyPad)
	{
	    switch(CurrentController)
	    {
	        case CONTROLLERS.MOGA :
	        	left = Moga_Input.GetAxis("Horizontal");
	        	if(Moga_Input.GetKeyDown(Moga_ControllerManager.instance.p1ButtonDPadLeft))
	            left = -1;
	            
            break;
            
        case CONTROLLERS.NVIDIA_SHIELD :
        	left = (Input.GetAxis("Horizontal") + Input.GetAxis("Axis5"));
        	break;
        	
       case CONTROLLERS.PS3 :
        	left = Input.GetAxis("Horizontal");
        	if(Input.GetKeyDown("joystick button 7"))
        	left = -1;
        	break;
	    }
	    
	    if(navigationSnapH<0)
	    {
	    navigationSnapH = (left>-.7f)?0:-1;
	    }else
	    if(left<-.7f)
	    {
	    navigationSnapH = -1;
	    return(true);
	    }
	    
	}
return(false);
}

/// <summary>
/// Mirrors GetLeft for values above 0.7; PS3 button 5 or a MOGA d-pad press forces 1.
/// </summary>
public static bool GetRight()
{
	float right = 0;
	
	if (JoyPad)
	{
	    switch(CurrentController)
	    {
	        case CONTROLLERS.MOGA :
	        	right = Moga_Input.GetAxis("Horizontal");
	        	if(Moga_Input.GetKeyDown(Moga_ControllerManager.instance.p1ButtonDPadRight))
	            right = 1;
	            
            break;
            
        case CONTROLLERS.NVIDIA_SHIELD :
        	right = (Input.GetAxis("Horizontal") + Input.GetAxis("Axis5"));
        	break;
        	
       case CONTROLLERS.PS3 :
        	right = Input.GetAxis("Horizontal");
        	if(Input.GetKeyDown("joystick button 5"))
        	right = 1;
        	break;
	    }
	    
	    if(navigationSnapH>0)
	    {
	    navigationSnapH = (right<.7f)?0:1;
	    }else
	    if(right>.7f)
	    {
	    navigationSnapH = 1;
	    return(true);
	    }
	    
	}
return(false);	
}

/// <summary>
/// There is no JoyPad check and no latch, so this is true on every call while the stick is held
/// past -0.7. With no matching controller, up stays 0 and the result is false.
/// </summary>
public static bool GetStickUp()
{
	float up = 0;
	
	switch(CurrentController)
	    {
	        case CONTROLLERS.MOGA :
	        	up = Moga_Input.GetAxis("Vertical");
            break;
            
        case CONTROLLERS.PS3 :
        case CONTROLLERS.NVIDIA_SHIELD :
        	up = Input.GetAxis("Vertical");
        	break;
	    }
	    
	    return(up<-.7f);
}


/// <summary>
/// Same as GetStickUp, for values above 0.7.
/// </summary>
public static bool GetStickDown()
{
	float down = 0;
	
	switch(CurrentController)
	    {
	        case CONTROLLERS.MOGA :
	        	down = Moga_Input.GetAxis("Vertical");
            break;
            
        case CONTROLLERS.PS3 :
        case CONTROLLERS.NVIDIA_SHIELD :
        	down = Input.GetAxis("Vertical");
        	break;
	    }
	    
	    return(down>.7f);
}



/// <summary>
/// The polling coroutine lives on the given behaviour, so it ends when that behaviour's object is
/// destroyed or deactivated.
/// </summary>
public static void StartCheckingForController(MonoBehaviour mono)
{
mono.StartCoroutine(CheckForControllers());
}

static IEnumerator CheckForControllers()
{
//CHECKING EVERY SECOND FOR A CONNECTED CONTROLLER
while(true)
{
    //CHECKING NVIDIA CONTROLLER
	String[] controllers = Input.GetJoystickNames();
	// Only the first joystick name is tested. A nonempty list with another pad name changes
	// nothing, and NVIDIA or PS3 are marked disconnected only once the list is empty.
	if (controllers.Length > 0)
	{
	   
		if(!JoyPad && controllers[0].Contains("NVIDIA Controller"))
		{
		JoyPad = true;
		CurrentController = CONTROLLERS.NVIDIA_SHIELD;
		Drakkar.DDebug.Log("Joypad NVIDIA SHIELD Connected");
		Pro_Controller = true;
		// Game_SC is told only if its instance exists; the state changes either way.
		if(Game_SC.instance)
		{
		Game_SC.instance.Get_Msg("Joy_YES", null);
		}
		}else
		if(!JoyPad && controllers[0].Contains("Sony PLAYSTATION(R)3 Controller"))
		{	
		JoyPad = true;
		CurrentController = CONTROLLERS.PS3;
		Drakkar.DDebug.Log("Joypad PS3 Connected");
		Pro_Controller = true;
		if(Game_SC.instance)
		{
		Game_SC.instance.Get_Msg("Joy_YES", null);
		}
		}

	}else
	//CHECKING DISCONNECTED CONTROLLER
	if(JoyPad)
		{
			switch(CurrentController)
				{
				case CONTROLLERS.NVIDIA_SHIELD :
					
					{
					JoyPad = false;
					Pro_Controller = false;
					CurrentController = CONTROLLERS.NONE;
					Drakkar.DDebug.Log("Joypad NVIDIA SHIELD Disconnected");
					
					if(Game_SC.instance)
					{
					Game_SC.instance.Get_Msg("Joy_NO", null);
					}
					}
				break;

				case CONTROLLERS.PS3:
					
					{
					JoyPad = false;
					Pro_Controller = false;
					CurrentController = CONTROLLERS.NONE;
					Drakkar.DDebug.Log("Joypad PS3 Disconnected");
					
					if(Game_SC.instance)
					{
					Game_SC.instance.Get_Msg("Joy_NO", null);
					}					
					}
				break;
				}
		
		}
		

		//CHECKING MOGA
		if(!JoyPad && Moga_ControllerManager.instance && Moga_ControllerManager.instance.isControllerConnected())
		{
		// Reached only when no pad is active at this point in the pass, so an NVIDIA or PS3 pad
		// found above takes precedence.
		JoyPad = true;
		CurrentController = CONTROLLERS.MOGA;
		Pro_Controller = Moga_ControllerManager.instance.isControllerMogaPro();
		Moga_ControllerManager.instance.mogaControllerManager.onResume();
	    DrakkarConsole.Log("Joypad MOGA Connected "+((Pro_Controller)?"-PRO-":string.Empty));
	    
	    if(Game_SC.instance)
		{
		Game_SC.instance.Get_Msg("Joy_YES", null);
		}
		
		}else
		if(CurrentController == CONTROLLERS.MOGA)
		{
			if(JoyPad && !Moga_ControllerManager.instance.isControllerConnected())
			{
			JoyPad = false;
			Pro_Controller = false;
			CurrentController = CONTROLLERS.NONE;
			Drakkar.DDebug.Log("Joypad MOGA Disconnected");
			
			if(Game_SC.instance)
			{
			Game_SC.instance.Get_Msg("Joy_NO", null);
			}
			}
		}


// Yields at the end of each frame, adding DrakkarTime.GUIdeltaTime each time, until the total
// reaches 1 before the next pass.
float t0 = 0;
for(; t0 < 1; t0 += DrakkarTime.GUIdeltaTime)
		yield return new WaitForEndOfFrame();

}

}


/// <summary>
/// Only PS3 names change CurrentController; any other name leaves it as it was.
/// </summary>
static void SetControllerType(String name)
{
	if(name.Contains("Sony PLAYSTATION(R)3"))
	CurrentController = CONTROLLERS.PS3;	
}


/// <summary>
/// Rescales |val| from [dead,1] to [0,1] and keeps the sign. Example with dead 0.5: 0.75 gives
/// Clamp01(0.25)/0.5 = 0.5; -0.75 gives 0.25/-0.5 = -0.5; 1 gives 1; 0.3 gives 0.
/// </summary>
public static float DeadZone(float val, float dead)
{
    float sign = Mathf.Sign(val);
    float zone = sign * dead;

    if (Mathf.Abs(val) < dead)
        return 0;

    return Mathf.Clamp01((val - zone) * sign) / (sign * (1.0f - dead));
}


/// <summary>
/// Writes only for matching controllers, so for NONE or other values coords keeps what the caller
/// passed. Only the PS3 axes get the 0.5 dead zone.
/// </summary>
public static void GetMotion(ref Vector2 coords)
{

    switch (CurrentController)
    {
        case CONTROLLERS.MOGA :
        case CONTROLLERS.NVIDIA_SHIELD :
        coords.x = Moga_Input.GetAxis("Horizontal");
        coords.y = Moga_Input.GetAxis("Vertical");
        break;

        case CONTROLLERS.PS3 :
        coords.x = Input.GetAxis("Horizontal");
        coords.y = Input.GetAxis("Vertical");

        coords.x = DeadZone(coords.x, .5f);
        coords.y = DeadZone(coords.y, .5f);



        break;
    }
}

/// <summary>
/// As in GetMotion: MOGA reads AttH/AttV raw, PS3 and NVIDIA read iOS_AttH/iOS_AttV through
/// Moga_Input with a 0.5 dead zone, and any other controller leaves coords unchanged.
/// </summary>
public static void GetAttack(ref Vector2 coords)
{
    switch (CurrentController)
    {
        case CONTROLLERS.MOGA:
            coords.x = Moga_Input.GetAxis("AttH");
            coords.y = Moga_Input.GetAxis("AttV");
            break;

        case CONTROLLERS.PS3:
        case CONTROLLERS.NVIDIA_SHIELD :
            coords.x = Moga_Input.GetAxis("iOS_AttH");
            coords.y = Moga_Input.GetAxis("iOS_AttV");

            coords.x = DeadZone(coords.x, .5f);
            coords.y = DeadZone(coords.y, .5f);
            break;
    }
}


/// <summary>
/// Reads the held state (GetKey) of the confirm buttons (A on MOGA), with no JoyPad check.
/// </summary>
public static bool GetJump()
{
    switch (CurrentController)
    {
        case CONTROLLERS.MOGA:
        return(Moga_Input.GetKey(Moga_ControllerManager.instance.p1ButtonA));
        break;

        case CONTROLLERS.NVIDIA_SHIELD :
        return (Input.GetKey("joystick button 0"));
        break;
        
        case CONTROLLERS.PS3 :
        return (Input.GetKey("joystick button 14"));
        break;
    }
    
    return(false);
}





/// <summary>
/// Reads the held state of the page-forward buttons, with no JoyPad check.
/// </summary>
public static bool AltWeapon()
{
    switch (CurrentController)
    {
        case CONTROLLERS.MOGA:
        return(Moga_Input.GetKey(Moga_ControllerManager.instance.p1ButtonR1));
        break;

        case CONTROLLERS.NVIDIA_SHIELD :
        return (Input.GetKey("joystick button 7"));
        break;
        
        case CONTROLLERS.PS3 :
        return (Input.GetKey("joystick button 11"));
        break;
    }
    
    return(false);
}

/// <summary>
/// With a pad active, an unlisted controller gives false through the default case. Without one, the
/// s_Cut binding from Charlie_SC.instance is read through DrakkarInput.ButtonDown.
/// </summary>
public static bool Melee()
{
    if (JoyPad)
    {
        switch (CurrentController)
        {
            case CONTROLLERS.MOGA:
            return(Moga_Input.GetKeyDown(Moga_ControllerManager.instance.p1ButtonX));
            break;

            case CONTROLLERS.NVIDIA_SHIELD:
            return (Input.GetKeyDown("joystick button 3"));
            break;

            case CONTROLLERS.PS3:
            return (Input.GetKeyDown("joystick button 15"));
            break;

            default:
            return (false);
        }
    }

    return (DrakkarInput.ButtonDown(Charlie_SC.instance.s_Cut, 1, 0));
}

    /// <summary>
    /// Pad presses use the GetBack buttons, but the keyboard fallback calls DrakkarInput.Button
    /// rather than ButtonDown.
    /// </summary>
    public static bool Activate()
    {
        if (JoyPad)
        {
            switch (CurrentController)
            {
                case CONTROLLERS.MOGA:
                    return (Moga_Input.GetKeyDown(Moga_ControllerManager.instance.p1ButtonB));
                    break;

                case CONTROLLERS.NVIDIA_SHIELD:
                    return (Input.GetKeyDown("joystick button 1"));
                    break;

                case CONTROLLERS.PS3:
                    return (Input.GetKeyDown("joystick button 13"));
                    break;

                default:
                    return (false);
            }
        }

        return (DrakkarInput.Button(Game_SC.instance.s_UseKey, 1, 0));
    }

    /// <summary>
    /// Uses the page-back buttons, but fires on press for MOGA, where GetPrevPage waits for
    /// release.
    /// </summary>
    public static bool ChangeTrap()
    {
        if (JoyPad)
        {
            switch (CurrentController)
            {
                case CONTROLLERS.MOGA:
                    return (Moga_Input.GetKeyDown(Moga_ControllerManager.instance.p1ButtonL1));
                    break;

                case CONTROLLERS.NVIDIA_SHIELD:
                    return (Input.GetKeyDown("joystick button 6"));
                    break;

                case CONTROLLERS.PS3:
                    return (Input.GetKeyDown("joystick button 10"));
                    break;
            }
        }

        return (false);
    }

    public static bool GetTrapDrop()
    {
        if (JoyPad)
        {
            switch (CurrentController)
            {
                case CONTROLLERS.MOGA:
                    return (Moga_Input.GetKeyDown(Moga_ControllerManager.instance.p1ButtonY));
                    break;

                case CONTROLLERS.NVIDIA_SHIELD:
                    return (Input.GetKeyDown("joystick button 4"));
                    break;
                    
                case CONTROLLERS.PS3:
                    return (Input.GetKeyDown("joystick button 12"));
                    break;
            }
        }

        return (false);
    }


    /// <summary>
    /// The keyboard fallback passes DrakkarInput.Button a single argument, unlike the three that
    /// Activate passes.
    /// </summary>
    public static bool GetPause()
    {
        if (JoyPad)
        {
            switch (CurrentController)
            {
                case CONTROLLERS.MOGA:
                    return (Moga_Input.GetKeyDown(Moga_ControllerManager.instance.p1ButtonStart));
                    break;

                case CONTROLLERS.NVIDIA_SHIELD:
                    return (Input.GetKeyDown("joystick button 11"));
                    break;
                    
                case CONTROLLERS.PS3:
                    return (Input.GetKeyDown("joystick button 3"));
                    break;

                default:
                    return (false);
            }
        }

        return (DrakkarInput.Button(Game_SC.instance.s_Pause));
    }

}
