// Stand-in for CRI ADX2 audio (CriWare): cue sheets are registered and cues set, played and stopped with their volume kept; no sound is made.
using System.Collections.Generic;
using UnityEngine;

public static class CriWare
{
	public static string streamingAssetsPath
	{
		get { return Application.streamingAssetsPath; }
	}
}

/// <summary>
/// File access binder; the files here are read from plain paths, so it holds nothing.
/// </summary>
public class CriFsBinder
{
}

public class CriAtomCueSheet
{
	public string name;
	public string acbFile;
	public string awbFile;
}

/// <summary>
/// The scene's audio library object ("CRIWARE"): the cue sheets that sources play from.
/// </summary>
public class CriAtom : MonoBehaviour
{
	readonly List<CriAtomCueSheet> sheets = new List<CriAtomCueSheet>();

	public CriAtomCueSheet[] cueSheets
	{
		get { return sheets.ToArray(); }
	}

	/// <summary>
	/// Registers the sheet under the name, in place of one already there.
	/// </summary>
	public CriAtomCueSheet AddCueSheetInternal(string name, string acbFile, string awbFile, CriFsBinder binder)
	{
		RemoveCueSheetInternal(name);
		CriAtomCueSheet sheet = new CriAtomCueSheet { name = name, acbFile = acbFile, awbFile = awbFile };
		sheets.Add(sheet);
		return sheet;
	}

	public CriAtomCueSheet GetCueSheetInternal(string name)
	{
		return sheets.Find(sheet => sheet.name == name);
	}

	public void RemoveCueSheetInternal(string name)
	{
		sheets.RemoveAll(sheet => sheet.name == name);
	}
}

/// <summary>
/// A sound source on an object. Play starts the set cue; with no sound data a cue that does not
/// loop has ended (PlayEnd) by the next frame, a looping one plays until stopped.
/// </summary>
public class CriAtomSource : MonoBehaviour
{
	public enum Status
	{
		Stop,
		Prep,
		Playing,
		PlayEnd,
		Error
	}

	public string cueSheet = string.Empty;
	public string cueName = string.Empty;
	public bool loop;
	public float volume = 1f;
	public float pitch;
	Status playStatus = Status.Stop;
	bool paused;

	public Status status
	{
		get { return playStatus; }
	}

	public void Play()
	{
		paused = false;
		playStatus = string.IsNullOrEmpty(cueName) ? Status.Error : Status.Playing;
	}

	public void Stop()
	{
		paused = false;
		playStatus = Status.Stop;
	}

	public void Pause(bool sw)
	{
		paused = sw;
	}

	void Update()
	{
		if (playStatus == Status.Playing && !paused && !loop) {
			playStatus = Status.PlayEnd;
		}
	}
}

/// <summary>
/// A cue sheet's files as loaded.
/// </summary>
public class CriAtomExAcb
{
	public readonly string acbPath;
	public readonly string awbPath;

	CriAtomExAcb(string acbPath, string awbPath)
	{
		this.acbPath = acbPath;
		this.awbPath = awbPath;
	}

	public static CriAtomExAcb LoadAcbFile(CriFsBinder binder, string acbPath, string awbPath)
	{
		return new CriAtomExAcb(acbPath, awbPath);
	}
}

/// <summary>
/// A player without an object: the cue it was given is the one it plays.
/// </summary>
public class CriAtomExPlayer
{
	CriAtomExAcb acb;
	string cueName;
	bool playing;

	public void SetCue(CriAtomExAcb acb, string name)
	{
		this.acb = acb;
		cueName = name;
	}

	public void Start()
	{
		playing = acb != null && !string.IsNullOrEmpty(cueName);
	}
}
