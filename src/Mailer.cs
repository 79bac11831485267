/*
 * Builds a feedback report and sends it over HTTP. The report has a header block holding the
 * sender, game version, platform, current level and screen resolution, followed by the message.
 * The body is posted as UTF-8 bytes through a WWW request.
 */
using System.Text;
using UnityEngine;

public class Mailer : MonoBehaviour {

  public static Mailer instance;

	void Awake () {
    instance = this;
	}
	
  public static void PostFeedback(string sender, string message) {
    // Only an exactly empty name becomes "Anonymous". A null sender would not.
    string name = sender == string.Empty ? "Anonymous" : sender;
    // The header sits between triple backticks so it renders as a code block above the free-text
    // message.
    string body = "```" + 
      "Sender: " + name + "\n" +
      "Version: " + VersionManager.version + "\n" +
      "OS: " + Application.platform.ToString() + "\n" +
      "Scenario: " + Scenario.ScenarioManager.currentScenario.GetLevel() + "\n" +
      "Resolution: " + Screen.width.ToString() + "x" + Screen.height.ToString() +
      "```\n\n" +
      message;
    string URL = "https://workspace.example/services/hooks/slackbot?token=SLACK_TOKEN_PLACEHOLDER&channel=%23feedback";
    byte[] raw = Encoding.UTF8.GetBytes(body);
    WWW request = new WWW(URL, raw);
  }

}
