/*
 * Fetches a JSON list of flags at most once a day, keeps a copy on disk and loads the flags into
 * static fields. Awake keeps the first instance across scenes and works out the time left from the
 * stored date. ConnectToDataBase then either downloads from UrlJson and saves the file, or, while
 * time is left, only reads the saved copy. Either way, ReadJson passes the text to Processjson.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class CheckValue : UnityEngine.MonoBehaviour
{

	/// <summary>
	/// Read-only views of the flags Processjson sets; only the first two flags are exposed.
	/// </summary>
	public static bool _is_pressButton1
	{
		get
		{
			return CheckValue.pressButton1;
		}
	}

	public static bool _is_pressButton2
	{
		get
		{
			return CheckValue.pressButton2;
		}
	}

	private void Awake()
	{
		if (!UnityEngine.PlayerPrefs.HasKey("DateCheckValue"))
		{
			this.timeLeft = TimeSpan.Zero;
		}
		else
		{
			// The stored value is a DateTime in ToBinary form. A stored time six hours ahead gives
			// about six hours left, so the coroutine only reads the saved copy. A missing key
			// gives zero, so that run downloads.
			this.timeLeft = DateTime.FromBinary(Convert.ToInt64(UnityEngine.PlayerPrefs.GetString("DateCheckValue"))) - DateTime.Now;
		}
		if (!CheckValue.instance)
		{
			CheckValue.instance = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			base.StartCoroutine(this.ConnectToDataBase(false));
		}
		else
		{
			// A later copy, such as one built when the menu loads again, is destroyed at once, so
			// only the first instance keeps running.
			UnityEngine.Object.DestroyImmediate(base.gameObject);
		}
	}

	private IEnumerator ReadJson()
	{
		string url = "file://" + UnityEngine.Application.persistentDataPath + "/CheckValue.json";
		UnityEngine.WWW www = new UnityEngine.WWW(url);
		yield return www;
		if (www.error == null)
		{
			try
			{
				this.Processjson(Encoding.Default.GetString(www.bytes));
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.LogWarning("Error: " + ex.Message);
			}
		}
		yield break;
	}

	public IEnumerator ConnectToDataBase(bool permit = false)
	{
		// permit forces a download even while time is left.
		if (this.timeLeft <= TimeSpan.Zero || permit)
		{
			string url = this.UrlJson;
			UnityEngine.WWW www = new UnityEngine.WWW(url);
			yield return www;
			if (www.error == null)
			{
				string path = UnityEngine.Application.persistentDataPath + "/CheckValue.json";
				if (!Directory.Exists(Path.GetDirectoryName(path)))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(path));
				}
				try
				{
					File.WriteAllBytes(path, www.bytes);
					UnityEngine.Debug.Log("Saved Data to: " + path.Replace("/", "\\"));
				}
				catch (Exception ex)
				{
					UnityEngine.Debug.LogWarning("Failed To Save Data to: " + path.Replace("/", "\\"));
					UnityEngine.Debug.LogWarning("Error: " + ex.Message);
				}
				base.StartCoroutine(this.ReadJson());
			}
			else
			{
				UnityEngine.Debug.Log("ERROR: " + www.error);
				yield return new UnityEngine.WaitForSeconds(10f);
				// The retry passes permit false. It downloads again only while timeLeft is still
				// zero or less; otherwise it reads the saved copy.
				base.StartCoroutine(this.ConnectToDataBase(false));
				yield break;
			}
			// The next download is due one day after this success. The date is saved only here,
			// never after a failure.
			this.targetTime = DateTime.Now.AddDays(1.0);
			UnityEngine.PlayerPrefs.SetString("DateCheckValue", this.targetTime.ToBinary().ToString());
		}
		else
		{
			base.StartCoroutine(this.ReadJson());
		}
		yield break;
	}

	public void Processjson(string json)
	{
		UnityEngine.Debug.Log(json);
		UnityEngine.JsonUtility.FromJsonOverwrite(json, this.myPlayerStatsList);
		// Each entry overwrites the same four flags, so the last entry wins; an empty list leaves
		// them unchanged.
		foreach (CheckValue.fields entry in this.myPlayerStatsList.fields)
		{
			CheckValue.pressButton1 = entry.SendLogPressButton1;
			CheckValue.pressButton2 = entry.SendLogPressButton2;
			CheckValue.pressButton3 = entry.SendLogPressButton3;
			CheckValue.pressButton4 = entry.SendLogPressButton4;
		}
	}

	public static CheckValue instance;

	public string UrlJson;

	public CheckValue.RootObject myPlayerStatsList = new CheckValue.RootObject();

	private static bool pressButton1;

	private static bool pressButton2;

	private static bool pressButton3;

	private static bool pressButton4;

	private DateTime targetTime;

	private TimeSpan timeLeft;

	[Serializable]
	public class fields
	{
		public bool SendLogPressButton1;

		public bool SendLogPressButton2;

		public bool SendLogPressButton3;

		public bool SendLogPressButton4;
	}

	[Serializable]
	public class RootObject
	{
		public List<CheckValue.fields> fields;
	}
}
