using System;
using UnityEngine;
using Drakkar;
using System.Linq;

public class Game_SC : State_Controller
{
    #region Public Fields

    public const float ICONS_PULSE_SIZE = 0.5f;
	public const float BULLET_TIME_SCALE = 0.2f;
	public const float HEALTH_BONUS_HEALING = 50f;
	public const float COMBO_TIME = 2.0f;
	

	public const int WAVESPOINT = 100;
	public const int FRAGPOINT = 80;
	public const int CUTPOINT = 50;
	public const int MAXCOMBOPOINT = 150;
	
	public static int[] WorldMultipliers = new int[] { 1, 5, 10 };
	public static int passableMask;
	public static bool GameplayOn = true;
	public static float sIll_Pulse = 0.0f;
	
	public GameObject[] BonusTrailPrefabs;
	public GameSoundSet Sounds;
	
	[Spawnable]
	public GameObject EnterFX;
	[Spawnable]
	public GameObject KeyTakenFX;
	[Spawnable]
	public GameObject AirStrikePrefab;
	
	public static Game_SC instance;
	public AnimationCurve BonusTrailsCurve;
	public AnimationCurve BonusPopUpCurve;
	public AnimationCurve DrawerSlide;
	public static Camera GameCamera;
	public static Action RagDollSmooth;
	public Camera gameCamera;
	public Material LightHaloMaterial;
	public AnimationCurve TitleFade;
	public AnimationCurve WaveFade;
	public AnimationCurve NotifyFade;
	public AnimationCurve NotifyScroll;
	public Material GUI_Ingame;
	public Texture2D GUI_Moga;
	public Texture2D GUI_Shield;
	public int GoldMedalCoins;
	public int SilverMedalCoins;
	#endregion

	#region Private Fields

	internal bool GCEnable;
    internal float fixedTime;
    internal GameObject bulletTimeCamera;
    internal bool bulletTime;
    internal int currentCombo;
    internal float lastComboTime;
    internal bool ufoLevel;
    internal int lastCombatNotification;
    internal float endCombatTimer;
    internal Vector3 tempPlayerPosition;
    internal bool WasNvidiaShield;
    internal float coinPulse = 0.0f;
    internal float healthPulse = 0.0f;
    internal float currentHealth = 0.0f;
    internal float lastHealth = 0.0f;

    internal float ColorHealthPulse = 0.0f;
    internal float ComboPulse;
    internal Color ComboColor;

    internal Sprite s_Pause;
    internal Sprite s_CoinTarget;
    internal Sprite s_HealthTarget;
    internal Sprite s_WeaponTarget;
    internal Sprite s_TrapTarget;
    internal Sprite s_Key;
    internal Sprite s_EnergyBar;
    internal Sprite s_EnergyCap;
    internal Sprite s_Combo;
    internal Sprite s_Fumetto;
    internal Sprite s_NoKey;
    internal Sprite s_UseKey;
    internal Sprite s_Title;
    internal Sprite s_WeaponNotify;
    internal Sprite s_LS;
    internal Sprite s_RS;
    internal Sprite s_A;
    internal Sprite s_B;
    internal Sprite s_X;
    internal Sprite s_Y;
    internal Sprite s_RB;
    internal Sprite s_LB;

    internal DrakkarGUI g_Pause;
    internal GUIDriver Pause = new GUIDriver();
    internal GUIDriver SurvivalResume = new GUIDriver();
	#endregion
	
	#region Methods
	
	protected override void SC_Awake()
	{
		instance = this;
		
		passableMask = ~(1 << UnityEngine.NavMesh.GetNavMeshLayerFromName("Default"));
		GameCamera = gameCamera;
		_audioM = new Drakkar.AudioManager(this._gameObject, 2);
		
	#if !UNITY_FLASH && !UNITY_WEBPLAYER
        Moga_Input.RegisterMogaController(); 
	#endif
		if(!DrakkarJoypad.Controls_Shown)
		DrakkarJoypad.JoyPad = false;
		
		DrakkarJoypad.StartCheckingForController(this);
	}
	
	public void WeaponNames(string tag)
	{
		s_WeaponNotify.SetEnable(true);
		s_WeaponNotify.SetText(DrakkarText.Tables["WeaponsTraps"][0][tag.Trim()]);
		Tweener.LerpCall(this,FadeWNotify,TurnOffNotify,5f);
		
	}
	
	void FadeWNotify(float t){
		float s = 1+t*BULLET_TIME_SCALE ;
		s_WeaponNotify.SetScale(s,s);
		s_WeaponNotify.SetAlpha(NotifyFade.Evaluate(t));
		s_WeaponNotify.SetPositionY( s_WeaponNotify.InitialState.Position.y + NotifyScroll.Evaluate(t) * 0.1f);
	}
	
	void TurnOffNotify(float t){ s_WeaponNotify.SetEnable(false); }
    #endregion
    #region Public Methods

    public void ShowGearBalloon(bool HasKey)
    {
        s_Fumetto.SetEnable(true);
        s_NoKey.SetEnable(!HasKey);
        s_UseKey.SetEnableButton(HasKey);
        if (DrakkarJoypad.JoyPad) s_B.SetEnable(HasKey);
        s_Fumetto.DrivenBy.Driver.localPosition = D_DrakkarGUI.MainGUI.ConvertToGUIPosition(Charlie_SC.instance.Head, Camera_SC.instance.maincamera);
    }

    public void HideGearBalloon()
    {
        s_Fumetto.SetEnable(false);
        s_NoKey.SetEnable(false);
        s_UseKey.SetEnableButton(false);
        s_B.SetEnable(false);
    }

    public void HandleIconsPulse()
	{
	   s_CoinTarget.SetScale(1+coinPulse, 1+coinPulse);
       s_HealthTarget.SetScale(1+healthPulse ,1+healthPulse);
       s_Combo.SetScale(1 + ComboPulse, 1 + ComboPulse);
       s_Combo.SetRoll(Mathf.Deg2Rad*(25*ComboPulse-12));
       s_Combo.SetColor(Color.Lerp(ComboColor, Color.white, ComboPulse));
       
       
       if(coinPulse>0) coinPulse -= Time.deltaTime; else coinPulse = 0;
       if(healthPulse>0) healthPulse -= Time.deltaTime;else healthPulse = 0;
       if(ComboPulse>0){ s_Combo.SetEnable(true); ComboPulse -= Time.deltaTime; }else { ComboPulse = 0; s_Combo.SetEnable(false);}
	}

    public void HandleCharliePossessesKey()
    {
        if (Charlie_SC.instance)
        {

            s_Key.SetEnable(Charlie_SC.instance.CurrentKey != String.Empty);
            if (Charlie_SC.instance.CurrentActivator != null)
            {
                if (Charlie_SC.instance.CurrentActivator.InCinematic || !GameplayOn) s_Key.SetEnable(false);
            }
            currentHealth = Mathf.Lerp(currentHealth, (Charlie_SC.instance.Properties.CurrentEnergy / Charlie_SC.instance.Properties.Energy), 2f * Time.deltaTime);

            s_EnergyBar.SetScale(currentHealth, 1);

            if (lastHealth != Charlie_SC.instance.Properties.CurrentEnergy)
            {
                ColorHealthPulse = 1;
                lastHealth = Charlie_SC.instance.Properties.CurrentEnergy;
            }
            if (ColorHealthPulse > 0)
            {
                Color c = Color.Lerp(Color.gray, Color.red, ColorHealthPulse);
                s_EnergyBar.SetColor(c);
                s_EnergyCap.SetColor(c);
                ColorHealthPulse -= Time.deltaTime * 1.2f;
            }
            else ColorHealthPulse = 0;
        }
    }

    public void HandleCombatNotification()
    {
        if (lastCombatNotification != 0 && Player.CombatNotifications == 0)
        {
            Player.ActiveInstant = false;
            if (!instance.ufoLevel && endCombatTimer >= 2.5f)
            {
                Player.InCombat = false;
                lastCombatNotification = Player.CombatNotifications;
                if(!MusicManager.instance.mainMusicOn) MusicManager.EndCombat();
            }
            endCombatTimer += Time.deltaTime;

        }

        if (lastCombatNotification == 0 && Player.CombatNotifications != 0)
        {
            Player.InCombat = true;
            endCombatTimer = 0;
            lastCombatNotification = Player.CombatNotifications;
            MusicManager.PlayCombat();
        }
    }

    public void HandlePause()
    {
        if (Charlie_SC.instance.WeaponGUIControl.Open || Charlie_SC.instance.TrapGUIControl.Open || Confirm_SC.visible || AchieView.Open) return;

        if (DrakkarJoypad.GetPause() || DrakkarInput.GetBack())
            State_Machine.Change_State((byte)GAMEPLAY_STATE.PAUSING);
    }

    public void TryCombo(Transform t)
    {

        float timeDif = Time.realtimeSinceStartup - lastComboTime;
        Vector3 pos = D_DrakkarGUI.MainGUI.ConvertToGUIPosition(t, Camera_SC.instance.maincamera);
        s_Combo.SetPosition(pos.x,pos.y + 0.6f);
         
		
        if (timeDif <= COMBO_TIME) currentCombo++; else currentCombo = 1;

        lastComboTime = Time.realtimeSinceStartup;
        if (currentCombo < 2) return;
        Player.MaxCombo = Mathf.Max(Player.MaxCombo, currentCombo);

        if (currentCombo > Player.SaveGame.MaxCombo)
        {
            Player.SaveGame.MaxCombo = currentCombo;
            Player.Notify_MaxCombo();
        }

        s_Combo.SetText("x" + currentCombo);
        ComboPulse = 1.0f;
	}
    #endregion

    #region Protected Methods

    private void OnApplicationPause(bool pause)
    {
        if (current_state != (ushort)GAMEPLAY_STATE.PLAYING) return;
        if (pause)
        {
            Get_Msg("pause", this);

            if (Time.realtimeSinceStartup > 1.0f)
            {
                AudioManager.SetTypeVolume(SoundFX.TYPE.TVFX, 0.0f);
                AudioManager.SetTypeVolume(SoundFX.TYPE.VFX, 0.0f);
                AudioManager.SetTypeVolume(SoundFX.TYPE.BGM, 0.0f);

                _audioM.SetVolume(0, 0.0f);
                _audioM.SetVolume(1, 0.0f);

                _audioM.StopSound(2);
                _audioM.StopSound(3);
            }
            WasNvidiaShield = (DrakkarJoypad.JoyPad && DrakkarJoypad.CurrentController == DrakkarJoypad.CONTROLLERS.NVIDIA_SHIELD);
        }
        else
        {
            if (Time.realtimeSinceStartup > 1.0f)
            {
                AudioManager.SetTypeVolume(SoundFX.TYPE.TVFX, 1.0f);
                AudioManager.SetTypeVolume(SoundFX.TYPE.VFX, 1.0f);
                AudioManager.SetTypeVolume(SoundFX.TYPE.BGM, 1.0f);
            }

            if (WasNvidiaShield)
            {
                DrakkarJoypad.JoyPad = true;
                DrakkarJoypad.Pro_Controller = true;
                DrakkarJoypad.CurrentController = DrakkarJoypad.CONTROLLERS.NVIDIA_SHIELD;
                DrakkarConsole.Log("NVIDIA SHIELD - RESTORED!");
            }
        }
    }

    #endregion
}
public class GUIDriver
{
    public Sprite[] elements;
    public int CurrentElement;
    public bool WrapSelection;
    public int StartElement;

    internal AudioManager Audio;
    internal SoundFX sound;
    internal DrakkarGUI gui;
    internal int lastCurrent;

    private void CheckButtonAndSound()
    {
        if (!elements[CurrentElement].IsButton || !elements[CurrentElement].enable) CurrentElement = lastCurrent;
        else if (Audio != null) Audio.PlaySound(sound);
    }

    public void AssumeSprites(Sprite[] sprites)
    {
        gui = sprites[0].gui as DrakkarGUI;
        elements = sprites;
    }

    public void SetSound(AudioManager aud, SoundFX snd)
    {
        Audio = aud;
        sound = snd;
    }

    public void Go_Up()
    {
        lastCurrent = CurrentElement;
        if (WrapSelection)
        {
            if (--CurrentElement < 0) CurrentElement = elements.Length - 1;
        }
        else CurrentElement = Mathf.Clamp(CurrentElement - 1, 0, elements.Length - 1);

        CheckButtonAndSound();
    }

    public void Go_Down()
    {
        lastCurrent = CurrentElement;
        if (WrapSelection)
        {
            CurrentElement = ++CurrentElement % elements.Length;
        }
        else CurrentElement = Mathf.Clamp(CurrentElement + 1, 0, elements.Length - 1);

        CheckButtonAndSound();
    }
    public void Skip(int n)
    {
        lastCurrent = CurrentElement;
        CurrentElement = Mathf.Clamp(CurrentElement + n, 0, elements.Length - 1);

        CheckButtonAndSound();
    }

}
