/*
 * Keeps the player's account data in one persistent object, stores it as JSON in the persistent
 * data folder and syncs it with a web server through coroutines. Each request method starts one
 * coroutine, and its reply later writes straight into the public fields. Challenges arrive as
 * text, are parsed into challenge objects and are then drawn as buttons under a given parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.IO;
using UnityEngine.SceneManagement;

/// <summary>
/// One challenge from the server's list; each field holds the raw text cut from the reply,
/// unconverted.
/// </summary>
public class challenge
{
	public string num;
	public string prize;
	public string rules;
	public string DL_DATE;
	public string DL_TIME;
}

public class UserManager : MonoBehaviour
{
	public static UserManager UM;

	public string createUserURL;
	public string GetChallengesURL;
	public string checkUserURL;
	public string updateDetailsURL;
	public string GetAmountURL;


	[HideInInspector]	public string enteredReferral;
	[HideInInspector]  public string refCode;
	[HideInInspector] public string googleId;
	[HideInInspector] public string userName;
	[HideInInspector] public int highScore;
	[HideInInspector] public int amountReceived;
	[HideInInspector] public int outForWin;

	public string paytmNo;
	public string paytmEmail;
	public string paypalId;
	public string paypalEmail;
	public bool isSent;
	[HideInInspector] public bool isUpdated;

	public string[] items;
	[HideInInspector]	public List<challenge> challenges;

	public GameObject chButton;

	[HideInInspector]	public	bool isDrawn;

	bool userExists;



	/// <summary>
	/// The first instance becomes UM and loads saved data; later copies destroy themselves and
	/// return before touching the file.
	/// </summary>
	void Awake()
	{
		if (UM == null)
		{
			UM = this;
		}
		else if (UM != null)
		{
			Destroy(gameObject);
			return;
		}

		Load();

		isSent = false;


		DontDestroyOnLoad(gameObject);
		isDrawn = false;
	}

	void Start()
	{

		requestChallenges();
		getData();
		// When getChallenges gets its reply, it replaces this list with a parsed one, so this
		// empty list only covers the wait.
		challenges = new List<challenge>();
	}

	public void requestChallenges()
	{
		StartCoroutine(getChallenges());
	}

	public void Save()
	{
		userData data = new userData();
		data.refCode = refCode;
		data.googleId = googleId;
		data.userName = userName;
		data.highScore = highScore;
		data.amountReceived = amountReceived;
		data.outForWin = outForWin;
		data.paytmNo = paytmNo;
		data.paytmEmail = paytmEmail;
		data.paypalId = paypalId;
		data.paypalEmail = paypalEmail;

		File.WriteAllText(Application.persistentDataPath + "/userData.dat", JsonUtility.ToJson(data));
		Debug.Log("user Data saved");
	}

	public void Load()
	{
		if (File.Exists(Application.persistentDataPath + "/userData.dat"))
		{
			string json = File.ReadAllText(Application.persistentDataPath + "/userData.dat");
			userData data;
			// If the file can't be parsed or gives null, every current field is left unchanged.
			try
			{
				data = JsonUtility.FromJson<userData>(json);
			}
			catch (ArgumentException)
			{
				return;
			}
			if (data == null)
				return;

			refCode = data.refCode;
			googleId = data.googleId;
			userName = data.userName;
			highScore = data.highScore;
			amountReceived = data.amountReceived;
			outForWin = data.outForWin;
			paytmNo = data.paytmNo;
			paytmEmail = data.paytmEmail;
			paypalId = data.paypalId;
			paypalEmail = data.paypalEmail;
			print("user Data Loaded");
		}
	}

	public void SaveLoad()
	{
		Save();
		Load();
	}

	#region CREATE_USER


	public void SendToDB()
	{
		StartCoroutine(CreateUser());
	}

	IEnumerator CreateUser()
	{
		WWWForm form = new WWWForm();
		form.AddField("googleId", googleId);
		form.AddField("username", userName);

		using (UnityWebRequest www = UnityWebRequest.Post(createUserURL, form))
		{
			yield return www.SendWebRequest();

			if (www.isNetworkError || www.isHttpError)
			{
				Debug.Log(www.error);
			}
			else
			{
				// The server answers "0" on success; any other text is logged with the failure.
				if (www.downloadHandler.text == "0")
				{
					Debug.Log("User created successfully");
				}
				else
				{
					Debug.Log("User creation failed" + www.downloadHandler.text);
				}
			}
		}
	}
	#endregion



	public void UpdateDetails()
	{
		StartCoroutine(updating());
	}

	IEnumerator updating()
	{
		WWWForm form = new WWWForm();
		form.AddField("googleId", googleId);
		form.AddField("high_score", highScore);
		form.AddField("paytm_no", paytmNo);
		form.AddField("paytm_email", paytmEmail);
		form.AddField("paypal_id", paypalId);
		form.AddField("paypal_email", paypalEmail);

		using (UnityWebRequest www = UnityWebRequest.Post(updateDetailsURL, form))
		{
			yield return www.SendWebRequest();

			if (www.isNetworkError || www.isHttpError)
			{
				Debug.Log(www.error);
				MenuUIManager.menuUI.failedToSubmit();
			}
			else
			{
				// Any answer other than "1" counts as success. The menu only hears about the
				// result when scene 1 is active, while a network error always calls
				// failedToSubmit.
				if (www.downloadHandler.text != "1")
				{
					isUpdated = true;
					if (SceneManager.GetActiveScene().buildIndex == 1)
					{
						MenuUIManager.menuUI.submittedUI();
					}
				}
				else
				{
					isUpdated = false;
					if (SceneManager.GetActiveScene().buildIndex == 1)
					{
						MenuUIManager.menuUI.failedToSubmit();
					}
				}
			}
		}
	}

	#region GET_DATA

	public void getData()
	{
		StartCoroutine(getting());
	}

	IEnumerator getting()
	{
		WWWForm form = new WWWForm();
		form.AddField("googleId", googleId);
		using (UnityWebRequest www = UnityWebRequest.Post(GetAmountURL, form))
		{
			yield return www.SendWebRequest();

			if (www.isNetworkError || www.isHttpError)
			{
				Debug.Log(www.error);
			}
			else
			{
				string data = www.downloadHandler.text;

				// A reply is expected as refCode;amountReceived;outForWin. For example,
				// "AB12;50;0" gives AB12, 50 and 0. Replies of zero or one character are ignored.
				if (data.Length>1)
				{
					string[] values = data.Split(';');
					refCode = values[0];
					amountReceived = int.Parse(values[1]);
					outForWin = int.Parse(values[2]);
					SaveLoad();
				}

			}
		}
	}
	#endregion

	#region  CHECK_USER
	/// <summary>
	/// Returns userExists as it stands now. The request started here sets it later, and its reply
	/// starts signIn2 or signIn.
	/// </summary>
	public bool CheckUserExists()
	{
		StartCoroutine(usercheck());
		return userExists;
	}

	IEnumerator usercheck()
	{

		WWWForm form = new WWWForm();

		form.AddField("googleId", googleId);
		using (UnityWebRequest www = UnityWebRequest.Post(checkUserURL, form))
		{
			yield return www.SendWebRequest();

			if (www.isNetworkError || www.isHttpError)
			{
				Debug.Log(www.error);
			}
			else
			{
				if (www.downloadHandler.text == "0")
				{
					userExists = true;
					PlayServicesManager.GPS.signIn2();
					print(" user already exist");
				}
				else
				{
					userExists = false;
					PlayServicesManager.GPS.signIn();
					print("user does not exist");
				}
			}
		}
	}
	#endregion

	#region GET_CHALLENGES
	IEnumerator getChallenges()
	{
		using (UnityWebRequest webRequest = UnityWebRequest.Get(GetChallengesURL))
		{

			yield return webRequest.SendWebRequest();
			if (webRequest.isNetworkError || webRequest.isHttpError)
			{
				Debug.Log(": Error: " + webRequest.error);
			}
			else
			{
				string data = webRequest.downloadHandler.text;
				// Challenges are separated by ';' and the last piece is skipped, so
				// "sno:1|...;sno:2|...;" splits into three pieces of which two are parsed.
				items = data.Split(';');
				challenges = new List<challenge>();

				for (int i = 0; i < items.Length - 1; i++)
				{
					challenge ch = new challenge();
					ch.num = GetDataValue(items[i], "sno:");
					ch.rules = GetDataValue(items[i], "rules:");
					ch.prize = GetDataValue(items[i], "prize_money:");
					ch.DL_DATE = GetDataValue(items[i], "deadline_date:");
					ch.DL_TIME = GetDataValue(items[i], "deadline_time:");
					challenges.Add(ch);
				}
			}
		}
	}

	public void createChallanges(Transform con)
	{
		// With nothing loaded, it fetches again but draws nothing on this call; isDrawn keeps the
		// buttons from being added twice.
		if (challenges.Count <= 0)
		{
			requestChallenges();
		}
		if (!isDrawn && challenges.Count > 0)
		{
			for (int i = 0; i < challenges.Count; i++)
			{
				GameObject ch = Instantiate(chButton);
				ch.transform.parent = con;
				ch.transform.localScale = new Vector3(1f, 1f, 1f);
				ch.GetComponent<challengeButton>().ch = challenges[i];
			}
			isDrawn = true;
		}
	}

	#endregion

	private string GetDataValue(string data, string index)
	{
		// Takes the text after the key, up to the next '|' or the end. For example, key
		// "prize_money:" in "sno:2|prize_money:75|rules:x" gives "75".
		string value = data.Substring(data.IndexOf(index) + index.Length);
		if (value.Contains("|"))
			value = value.Remove(value.IndexOf("|"));
		return value;
	}
	/// <summary>
	/// The JSON shape of userData.dat. A field added here must also be copied in Save and Load.
	/// </summary>
	[Serializable]
	public class userData
	{
		public string refCode;
		public string googleId;
		public string userName;
		public int highScore;
		public int amountReceived;
		public int outForWin;

		public string paytmNo;
		public string paytmEmail;
		public string paypalId;
		public string paypalEmail;
	}
}

/// <summary>
/// Skips straight to scene 1 once the disclaimer has been accepted; goToMenu records acceptance
/// through PersistantManager and then loads scene 0.
/// </summary>
public class disclaimer : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		if (PersistantManager.PM.disclaim)
			SceneManager.LoadScene(1);
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void openPrivacyPoilicy()
	{
		Application.OpenURL("https://game.example/Privacy-Policy/");
	}

	public void openTerms()
	{
		Application.OpenURL("https://game.example/");
	}

	public void goToMenu()
	{
		PersistantManager.PM.disclaim = true;
		PersistantManager.PM.Save();
		PersistantManager.PM.Load();
	SceneManager.LoadScene(0);
	}
}
