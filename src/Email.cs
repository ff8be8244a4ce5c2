/*
 * Opens the device's mail client through a mailto link with a preset recipient, subject and body.
 */
using UnityEngine;

public class Email : MonoBehaviour {

	
	public void SendEmail () {
	    string email = "support@studio.example";
		string subject = MyEscapeURL ("Road Rush Racer");
		string body = MyEscapeURL ("Hi,");
		Application.OpenURL ("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	/// <summary>
	/// EscapeURL encodes spaces as plus signs, which mail clients show literally, so each plus
	/// becomes %20.
	/// </summary>
	string MyEscapeURL (string url) {
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}
