using System;
using System.Net.Sockets;
using System.Linq;
using System.Collections;
using UnityEngine;

/// <summary>
/// Gates the game behind an activation dialog. The state persists in PlayerPrefs, and the server
/// replies as "status%message".
/// </summary>
public class OnlineActivation : MonoBehaviour {

    // bool indicates that the game is activated
    private bool onlineActivated = false;
    // remembers whether there is a connection
    private bool thereIsConnection = false;
    // indicates that data is being sended
    private bool atSendingData = false;
    // remembers the beginning of the send process
    private float sendingStartTime = 0f;
    // www class for the network communication
    private WWWForm form;
    // recived translated data from the network refresh
    private string[] wwwAnswer;

    // game object that opened the container in the game as a child
    public GameObject activationContainer;
    // GUI text where the username will be written to
    public tk2dTextMesh nameMesh;
    // activated username
    private string username = "Not yet activated.";
    // http base adress
    private string urlbase = "http://www.activation-server.example/testing/obdalor/activate.php";
    // log message to output
    private string logMessage = string.Empty;
    // local variable to hold input from user name input
    private string gui_UserName = string.Empty;
    // local variable to hold input from password input
    private string gui_Password = string.Empty;
    // box height
    private int boxHeight = 150;
    // box width
    private int boxWidth = 300;


    #region ------------------------------------------- UNITY CALLS -------------------------------------------

    /// <summary>
    /// Use this for initialization.
    /// </summary>
    public void Start () {
        // load activation data
        loadActivationData();

        // add online activation reference to the manager
        Manager.onlineActivation = this;
        // test connection
        testConnection();
    }

    /// <summary>
    /// Renders the activation GUI.
    /// </summary>
    public void OnGUI() {
        // create the container of this GUI
        GUI.Box(new Rect(Screen.width/2 - boxWidth/2, Screen.height/2 - boxHeight/2, boxWidth, boxHeight), "Activation");

        // set GUI origin position
        GUI.BeginGroup(new Rect(Screen.width / 2 - boxWidth / 2, Screen.height / 2 - boxHeight / 2, boxWidth, boxHeight));

        // if there is a log message to output
        if (!logMessage.Equals(string.Empty)) {
            // A pending message overrides every other view. OK clears it, and the form or sending
            // view returns.
            GUI.Label(new Rect(10, 30, 280, 100), logMessage);
            if (GUI.Button(new Rect(boxWidth - 80, boxHeight - 40, 70, 30), "OK")) {
                logMessage = string.Empty;
            }
        } else if (atSendingData) { // or the game is sending data right now
            GUI.Label(new Rect(10, 50, 280, 30), "Sending:  " + getSendingAnimation());
        } else if (!onlineActivated) { // or ask for activation, when it is not activated yet
            // if there is intenet
            if (thereIsConnection) {
                // username textinput
                GUI.Label(new Rect(10, 40, 80, 20), "Username:");
                // Both fields are capped at 25 characters by TextField.
                gui_UserName = GUI.TextField(new Rect(90, 40, 200, 20), gui_UserName, 25);
                // password textinput
                GUI.Label(new Rect(10, 75, 80, 20), "Password:");
                gui_Password = GUI.TextField(new Rect(90, 75, 200, 20), gui_Password, 25);

                // quit button
                if (GUI.Button(new Rect(10, boxHeight - 40, 70, 30), "Quit")) {
                    Application.Quit();
                }
                // activate button
                if (GUI.Button(new Rect(boxWidth - 80, boxHeight - 40, 70, 30), "Activate")) {
                    // The button repeats the connection test first, which can stall this frame up
                    // to 3 seconds.
                    tryActivateGame();
                }
            } else { // otherwise inform that there is no connection
                GUI.Label(new Rect(10, 50, 280, 30), "No internet connection available...");
            }
        }

        // GUI closing instruction
        GUI.EndGroup();
    }

    #endregion

    #region ------------------------------------------- USED METHODS -------------------------------------------

    /// <summary>
    /// Checks if the game is activated.
    /// </summary>
    public bool checkActivation() {
        // if game is activated
        if (onlineActivated) {
            // change name in container top
            nameMesh.text = username;
            // tk2dTextMesh applies text changes only on Commit.
            nameMesh.Commit();
            // close container
            activationContainer.SetActive(false);
            Manager.logger.info("Game is activated.", this);
        }
        return onlineActivated;
    }
    /// <summary>
    /// Gets the activated username.
    /// </summary>
    public string getUserName() {
        // Returns an empty string until activated, even when a stored name exists.
        if (onlineActivated)
            return username;
        else
            return string.Empty;
    }

    /// <summary>
    /// Activates the game.
    /// </summary>
    private void activateGame() {
        // set username
        username = gui_UserName;
        // game activated
        onlineActivated = true;
        Manager.logger.info("Activation successful completed by "+username+".", this);
        // save data
        saveActivationData();
    }
    /// <summary>
    /// Tries to activate the game.
    /// </summary>
    private void tryActivateGame() {
        // test connection
        testConnection();

        // if there is a connection to the internet
        if (thereIsConnection) {
            Manager.logger.info("Starting activation...", this);
            // create form
            form = new WWWForm();
            // add fields
            form.AddField("name", gui_UserName.Replace("\\", "-").Replace("\"", "-"));
            // Backslashes and double quotes become '-' before posting; a"b\c is sent as a-b-c.
            form.AddField("pass", gui_Password.Replace("\\", "-").Replace("\"", "-"));

            // start send data routine
            atSendingData = true;
            // The start time drives getSendingAnimation.
            sendingStartTime = Time.time;
            StartCoroutine(sendData());
        } else { // if there is no Internet connection
            Manager.logger.error("No internet connection available.", this);
        }
    }

    /// <summary>
    /// Sends the data to activate the game to the server.
    /// </summary>
    private IEnumerator sendData() {
        // remember if the transfer is running
        bool running = true;
        // if data is correct
        bool activationCorrect = false;

        // The body runs once; running is cleared after the first reply.
        while (running) {
            // conntect and post data
            WWW www = new WWW(urlbase, form);
            // wait untill the download is complete
            yield return www;

            // On a transport error only the message is set; activation stays off.
            if (www.error != null) {
                logMessage = "Network Error: " + www.error + ". No data was sent.";
                Manager.logger.error(logMessage, this);
            } else {
                // complete address translation into array
                wwwAnswer = www.text.Split('%');
                if (wwwAnswer.Length == 2) {
                    // if the given data is wrong
                    if (wwwAnswer[0].Equals("ERROR")) {
                        logMessage = wwwAnswer[1];
                    } else {
                        logMessage = wwwAnswer[1];
                        activationCorrect = true;
                    }
                } else {
                    logMessage = "Network Error. (Recived data:"+www.text+")";
                }
                // free resources
                www.Dispose();

                // Both outcomes are logged through error.
                Manager.logger.error(logMessage, this);
            }

            // leaving the sending state and close loop
            running = false;
            // Cleared on every path, so the GUI leaves the sending view.
            atSendingData = false;
        }

        // Activation runs after the loop, so the prefs are saved once.
        if (activationCorrect) activateGame();
    }

    /// <summary>
    /// Loads the activation data to this game.
    /// </summary>
    private void loadActivationData() {
        // if the game was activated already
        if (PlayerPrefs.HasKey("obdalor_activated")) {
            // Any stored non-zero value counts as activated.
            if (PlayerPrefs.GetInt("obdalor_activated")==0)
                onlineActivated = false;
            else
                onlineActivated = true;
        } else {
            onlineActivated = false;
        }

        // if there is stored userdata
        if (PlayerPrefs.HasKey("obdalor_username"))
            username = PlayerPrefs.GetString("obdalor_username");
        else
            username = "Not yet activated.";
    }
    /// <summary>
    /// Saves the activation data to the prefs.
    /// </summary>
    private void saveActivationData() {
        // save activation state
        if (onlineActivated)
            PlayerPrefs.SetInt("obdalor_activated", 1);
        else
            PlayerPrefs.SetInt("obdalor_activated", 0);

        // set guid in settingsmanager like in data for db access
        Manager.settings.guid = username;
        // The username doubles as the settings guid and is stored under a separate key as well.
        PlayerPrefs.SetString("obdalor_guid", username);

        // save activated username
        PlayerPrefs.SetString("obdalor_username", username);
    }

    /// <summary>
    /// Tests only TCP reachability on port 80, blocking up to 3000 ms. Called from Start and on
    /// each Activate click.
    /// </summary>
    private void testConnection() {
        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        try {
            IAsyncResult result = socket.BeginConnect("www.activation-server.example", 80, null, null);

            bool success = result.AsyncWaitHandle.WaitOne(3000, true);
            // A timeout throws into the local catch, which marks no connection; the socket is
            // closed on every path.
            if (!success) throw new ApplicationException("Failed to connect server.");

            thereIsConnection = true;
        } catch {
            thereIsConnection = false;
        } finally {
            socket.Close();
        }
    }

    /// <summary>
    /// Gets the sending animation for this game.
    /// </summary>
    private string getSendingAnimation() {
        // animation lenght
        int aniSize = 10;
        // animation speed
        int aniSpeed = 5;
        // animation current cross
        int aniCross = Mathf.FloorToInt((Time.time - sendingStartTime)*aniSpeed)%aniSize;

        // create animation
        string aniSt = "[";
        // The marker moves 5 steps per second over 10 slots, repeating every 2 s. At 1.3 s,
        // floor(6.5) % 10 = 6 gives "[......|...]".
        for (int i=0; i<aniSize; i++) {
            if (i==aniCross) {
                aniSt += "|";
            } else {
                aniSt += ".";
            }
        }
        aniSt += "]";

        return aniSt;
    }

    #endregion
}
