/*
 * Crossfades music layers through exposed AudioMixer parameters: a menu layer, a game layer and a
 * set of game tracks, one audible at a time. Start sets the first levels and launches
 * RandomizeClips, which switches to a different game track each loop cycle outside menu mode. Each
 * fade is a coroutine started by name with its arguments packed in an object array, and the level
 * it last wrote is kept so the next fade starts from there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
public class MusicMgr : MonoBehaviour
{
    [SerializeField]
    private AudioMixer _mixer;
	[SerializeField]
	private float _overlapTime = 2;
	[SerializeField]
    private float _transitionSpeedGame;
    [SerializeField]
    private float _transitionSpeedMenu;
	[SerializeField]
	private float _transitionSpeedRand;
	[SerializeField]
    private float _maximumVolume;
    [SerializeField]
    private float _minimumVolume = -80;
	[SerializeField]
	private string[] GameVolumeNames;
	[SerializeField]
	private int _NumLoopsPerSwitch = 1;
	[SerializeField]
	private string menuVolumeName = "MenuVol";
	[SerializeField]
	private string GameVolumeName = "GameVol";
	[SerializeField]
	private AudioClip LoopClip;
	[SerializeField]
	private EasingFunctions.Type TweenGameEasing = EasingFunctions.Type.Regular;
	[SerializeField]
	private EasingFunctions.Type TweenMenuEasing = EasingFunctions.Type.Regular;

	/// <summary>
	/// Starts at 0 and is written only by TweenMaster, so the first master fade begins from 0
	/// whatever the mixer holds.
	/// </summary>
	private float _masterVolume;
	
    private float _loopTime;
    private bool _menu;
	/// <summary>
	/// Current level of each game track, keyed by mixer parameter name; the track fades start from
	/// these values.
	/// </summary>
	private Dictionary<string, float> effectVolumes = new Dictionary<string, float>();
	private string _currentPlayingTrack;
	private float _menuVolume;
	private float _gameVolume;
	private int _prevSound = 0;
	
	public void Start()
	{
		_menuVolume = _maximumVolume;
		_gameVolume = _minimumVolume;

		bool first = true;
		foreach(var soundName in GameVolumeNames)
		{
			// Only the first listed track starts audible. Dictionary.Add throws on a repeated
			// name, so GameVolumeNames must hold distinct entries.
			effectVolumes.Add(soundName, first ? _maximumVolume : _minimumVolume);
			first = false;
		}
	
		_loopTime = LoopClip.length;

		foreach(var kvp in effectVolumes)
		{
			_mixer.SetFloat(kvp.Key, kvp.Value);
		}
		_currentPlayingTrack = menuVolumeName;
        StartCoroutine("RandomizeClips");
	}
	
    public void FadeMenu(bool fadeIn)
    {
        float targetVolume = fadeIn ? _maximumVolume : _minimumVolume;
        float delay = 0;
        // Fading out uses 30% of the game speed: with _transitionSpeedGame at 1, t grows by 0.3
        // per second and the fade takes about 3.3 seconds.
        float transitionSpeed = fadeIn ? _transitionSpeedMenu : _transitionSpeedGame*0.3f;
        // Stopping first keeps a single menu tween running, and the replacement starts from the
        // last level written. StopCoroutine with a string only stops coroutines started with that
        // string, hence the name form.
        StopCoroutine("TweenMenu");
        // TweenMenu reads index 0 as the parameter name, 1 as speed, 2 as target and 3 as delay;
        // each number must be a boxed float or its cast throws.
        StartCoroutine("TweenMenu", new object[] { menuVolumeName, transitionSpeed, targetVolume, delay });
    }
	 public void FadeMaster(bool fadeIn, float speed, float delay = 0)
    {
        float targetVolume = fadeIn ? _maximumVolume : _minimumVolume;
        StopCoroutine("TweenMaster");
        StartCoroutine("TweenMaster", new object[] { targetVolume, speed, delay });
    }
	 public void FadeGame(bool fadeIn)
    {
        float targetVolume = fadeIn ? _maximumVolume : _minimumVolume;
        float delay = 0;
        float transitionSpeed = !fadeIn ? _transitionSpeedMenu : _transitionSpeedGame;
        StopCoroutine("TweenGame");
        StartCoroutine("TweenGame", new object[] { GameVolumeName, transitionSpeed, targetVolume, delay });
    }
	
    public IEnumerator RandomizeClips()
    {
        float timer = 0;
        while(true)
        {
			// Added rather than assigned, so each wait's frame overshoot carries over. With an 8 s
			// clip, 2 loops per switch and a 2 s overlap, it waits 14 s, switches, then waits 2 s:
			// a 16 s cycle, which is two loops.
			timer += _loopTime * _NumLoopsPerSwitch - _overlapTime;
            while(timer >0)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            float transitionSpeed = _transitionSpeedRand;
			if (!_menu)
			{
				int rand;
				do
				{
					rand = Random.Range(0,GameVolumeNames.Length);
				}while(rand == _prevSound && GameVolumeNames.Length > 1);
				_prevSound = rand;
				// The overlap is passed as the fade-out delay, so the old track keeps playing for
				// the overlap while the new one fades in.
				StartPlayingVolume(GameVolumeNames[rand],transitionSpeed,_overlapTime);
			}
			
			timer += _overlapTime;
			while(timer >0)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
        }
    }
	public void SetMenu() {
		_menu = true;
		FadeMenu(true);
		FadeGame(false);
		
	}
	void StartPlayingVolume(string vol, float transitionSpeed, float fadeoutdelay = 1)
	{
		// Only one fade-in runs at a time. Stopping it leaves the previous track at whatever level
		// it reached, and effectVolumes holds that level for its fade-out.
		StopCoroutine("TweenVolumeIn");
		foreach(var kvp in effectVolumes)
		{
			var key = kvp.Key;
			if (key != vol)  // stop all others.
			{
				// Tracks already at the minimum get no fade-out. Each tween yields before its
				// first write to effectVolumes, so the dictionary stays unchanged while this loop
				// enumerates it.
				if (kvp.Value > _minimumVolume)
					StartCoroutine("TweenVolumeOut", new object[] { kvp.Key, _minimumVolume, fadeoutdelay, transitionSpeed });
			}
		}
		StartCoroutine("TweenVolumeIn", new object[] { vol, _maximumVolume, 0f, transitionSpeed });
	}
	public void SetGame01() {
		_menu = false;
		StartPlayingVolume(GameVolumeNames[0],_transitionSpeedGame,1);
        FadeMenu(false);
        FadeGame(true);
	}
   
    public IEnumerator TweenMenu(object[] tweenParams)
    {
        string keyName = tweenParams[0] as string;
        float targetVolume = (float)tweenParams[2];
        float startVolume = _menuVolume;
		float transitionspeed = (float) tweenParams[1];
		float delay = (float) tweenParams[3];
		// Yields even when the delay is 0, unlike TweenGame, which skips the wait at 0.
		yield return new WaitForSeconds(delay);
		
		float t = 0;
		while(t < 1)
		{
			// The first step comes a frame later. t grows by deltaTime times speed and is clamped
			// to 1, which ends the loop: at speed 2 a fade takes half a second, and at speed 0 it
			// never finishes.
			yield return null;
			t += Time.deltaTime * transitionspeed; // SPEED.
            t = Mathf.Clamp01(t);
			float vol = EasingFunctions.Ease(TweenMenuEasing,t,startVolume,targetVolume);
			_menuVolume = vol;
			_mixer.SetFloat(keyName, vol);
		}
    }
    public IEnumerator TweenGame(object[] tweenParams)
    {
        string keyName = tweenParams[0] as string;
        float targetVolume = (float)tweenParams[2];
        float startVolume = _gameVolume;
		float transitionspeed = (float) tweenParams[1];
		float delay = (float) tweenParams[3];
        if(delay>0)
        {
            yield return new WaitForSeconds(delay);
        }
		
		float time = 0;
		while(time < 1)
		{
			yield return null;
			time += Time.deltaTime * transitionspeed; // SPEED.
            time = Mathf.Clamp01(time);
			float vol = EasingFunctions.Ease(TweenGameEasing,time,startVolume,targetVolume);
			_gameVolume = vol;
			_mixer.SetFloat(keyName, vol);
		}
    }
	public IEnumerator TweenMaster(object[] tweenParams)
    {
        float targetVolume = (float)tweenParams[0];
        float startVolume = _masterVolume;
        float transitionspeed = (float)tweenParams[1]; 
        yield return new WaitForSeconds((float)tweenParams[2]);

        float t = 0;
        while (t < 1)
        {
            yield return null;
            t += Time.deltaTime * transitionspeed; // SPEED.
            t = Mathf.Clamp01(t);
            float vol = EasingFunctions.Ease(EasingFunctions.Type.Out,t,startVolume, targetVolume);
            _mixer.SetFloat("MasterVol", vol);
            _masterVolume = vol;
        }
    }
	
    public IEnumerator TweenVolumeOut(object[] tweenParams)
    {
        string keyName = tweenParams[0] as string;
        float targetVolume = (float)tweenParams[1];
        float startVolume = effectVolumes[keyName];
        float transitionspeed = (float) tweenParams[3];
        float delay = (float) tweenParams[2];

        if(delay>0)
        {
            yield return new WaitForSeconds(delay);
        }

        float t = 0;
        while(t < 1)
        {
            yield return null;
            t += Time.deltaTime * transitionspeed; // SPEED.
            t = Mathf.Clamp01(t);
            float vol = EasingFunctions.Ease(EasingFunctions.Type.In,t,startVolume,targetVolume);
            effectVolumes[keyName] = vol;
            _mixer.SetFloat(keyName, vol);
        }
    }
    public IEnumerator TweenVolumeIn(object[] tweenParams)
    {
        string keyName = tweenParams[0] as string;
        float targetVolume = (float)tweenParams[1];
        float startVolume = effectVolumes[keyName];
        float delay = (float) tweenParams[2];
		float transitionspeed = (float) tweenParams[3];
        if(delay>0)
        {
            yield return new WaitForSeconds(delay);
        }

        float t = 0;
        while(t < 1)
        {
            yield return null;
            t += Time.deltaTime * transitionspeed; // SPEED.
            t = Mathf.Clamp01(t);
            float vol =  EasingFunctions.Ease(EasingFunctions.Type.Regular,t,startVolume,targetVolume);
            effectVolumes[keyName] = vol;
            _mixer.SetFloat(keyName, vol);
        }
    }
}
