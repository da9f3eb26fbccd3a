/*
 * Draws a debug panel with the Photon connection state, player and room details and traffic
 * statistics. It also lets the user cycle the Photon log level and choose which stat groups
 * appear. OnDisplayGUI rebuilds every label from the networking peer on each GUI pass. The same
 * strings are reused when "To Log" is pressed, so the log matches the panel, with empty lines for
 * hidden groups. OnUpdate shares scrollViewPos with the scroll view and moves it with a
 * single-finger drag.
 */
using UnityEngine;

public class NetworkDebugWatcher : ADebugWatcher
{
	private Vector2 scrollViewPos = Vector2.zero;
	
	public bool healthStatsVisible;
	public bool trafficStatsOn;
	public bool buttonsOn;
	
	public bool statsWindowOn = true;
    /// <summary>
    /// Pushed to the peer's TrafficStatsEnabled on every GUI pass, so this field decides whether
    /// stats are collected. After Reset turns collection on, the next pass sets it back to this
    /// value.
    /// </summary>
    public bool statsOn = true; // enable stats when this script starts
	
	public override string Title
	{
		get
		{
			return "NETWORK";
		}
	}
	
	protected override void OnDisplayGUI ()
	{
		GUILayout.Label("Status : " + PhotonNetwork.connectionState);
		GUILayout.Label("Details : " + PhotonNetwork.connectionStateDetailed);
		
		if(PhotonNetwork.connected)
		{
			GUILayout.Label("Client name : "+PhotonNetwork.playerName);
			GUILayout.Label("Is master client : "+PhotonNetwork.isMasterClient);
		}
		if(PhotonNetwork.inRoom)
		{
			GUILayout.Label("Room name : "+PhotonNetwork.room.name);
			GUILayout.Label("Player count : "+PhotonNetwork.room.playerCount);
		}
		
		scrollViewPos = GUILayout.BeginScrollView(scrollViewPos, false, false);
		if (GUILayout.Button("LOG : "+PhotonNetwork.logLevel))
        {
            // Steps to the next enum value and wraps past Full. For example, pressing at Full
            // gives Full + 1, which compares greater than Full, so the level becomes ErrorsOnly.
            PhotonNetwork.logLevel = (PhotonLogLevel)((int)PhotonNetwork.logLevel + 1);
            if (PhotonNetwork.logLevel > PhotonLogLevel.Full)
            {
                PhotonNetwork.logLevel = PhotonLogLevel.ErrorsOnly;
            }
        }
		
		// Writes to the peer only when the value differs, so an unchanged setting is not
		// reassigned every frame.
		if (PhotonNetwork.networkingPeer.TrafficStatsEnabled != this.statsOn)
        {
            PhotonNetwork.networkingPeer.TrafficStatsEnabled = this.statsOn;
        }
		
		bool detailedStats = false;
		ExitGames.Client.Photon.TrafficStatsGameLevel stats = PhotonNetwork.networkingPeer.TrafficStatsGameLevel;
		// Integer division truncates, so 2500 ms gives 2 seconds and anything under 1000 ms gives
		// 0. That 0 is raised to 1 so the per-second averages below never divide by zero.
		long elapsedSeconds = PhotonNetwork.networkingPeer.TrafficStatsElapsedMs/1000;
		if (elapsedSeconds == 0)
		{
			elapsedSeconds = 1;
		}
		
		GUILayout.BeginHorizontal();
		buttonsOn = GUILayout.Toggle(buttonsOn, "buttons");
		healthStatsVisible = GUILayout.Toggle(healthStatsVisible, "health");
		trafficStatsOn = GUILayout.Toggle(trafficStatsOn, "traffic");
		GUILayout.EndHorizontal();
		string trafficStatsGui = string.Format("Out|In|Sum:\t{0,4} | {1,4} | {2,4}", new object[]
        {
            stats.TotalOutgoingMessageCount,
            stats.TotalIncomingMessageCount,
            stats.TotalMessageCount
        });
        string averagePeriodGui = string.Format("{0}sec average:", new object[]
        {
            elapsedSeconds
        });
		// Averages use long integer division, so 250 outgoing messages over 2 seconds shows 125,
		// and the fractions are dropped.
		string trafficStatsAverageGui = string.Format("Out|In|Sum:\t{0,4} | {1,4} | {2,4}", new object[]
        {
            stats.TotalOutgoingMessageCount / elapsedSeconds,
            stats.TotalIncomingMessageCount / elapsedSeconds,
            stats.TotalMessageCount / elapsedSeconds
        });
		
		GUILayout.Label(trafficStatsGui);
        GUILayout.Label(averagePeriodGui);
        GUILayout.Label(trafficStatsAverageGui);
       	if (this.buttonsOn)
        {
            GUILayout.BeginHorizontal();
            this.statsOn = GUILayout.Toggle(this.statsOn, "stats on");
            if (GUILayout.Button("Reset"))
            {
                PhotonNetwork.networkingPeer.TrafficStatsReset();
                PhotonNetwork.networkingPeer.TrafficStatsEnabled = true;
            }
            // Button returns true only on the pass where it is clicked, so the log write at the
            // end happens once per click.
            detailedStats = GUILayout.Button("To Log");
            GUILayout.EndHorizontal();
        }
		
		// Starts empty so the log message still has its six slots when the traffic or health
		// groups are hidden.
		string trafficStatsIncomingGui = string.Empty;
		string trafficStatsOutgoingGui = string.Empty;
		
		if (this.trafficStatsOn)
        {
			trafficStatsIncomingGui = "Incoming: " + PhotonNetwork.networkingPeer.TrafficStatsIncoming;
            trafficStatsOutgoingGui = "Outgoing: " + PhotonNetwork.networkingPeer.TrafficStatsOutgoing;
            GUILayout.Label(trafficStatsIncomingGui);
            GUILayout.Label(trafficStatsOutgoingGui);
        }
		
		string healthStatsGui = string.Empty;
       	if (this.healthStatsVisible)
       	{
            // The ping, variance and resent values fill slots 6 to 8 from the last three array
            // entries. Slots 0 to 5 hold the send and dispatch stats in array order.
            healthStatsGui = string.Format("ping: {6}[+/-{7}]ms resent:{8}\nmax ms between\nsend: {0,4} dispatch: {1,4}\nlongest dispatch for:\nev({3}):{2,3}ms op({5}):{4,3}ms", new object[]
            {
                stats.LongestDeltaBetweenSending,
                stats.LongestDeltaBetweenDispatching,
                stats.LongestEventCallback,
                stats.LongestEventCallbackCode,
                stats.LongestOpResponseCallback,
                stats.LongestOpResponseCallbackOpCode,
                PhotonNetwork.networkingPeer.RoundTripTime,
                PhotonNetwork.networkingPeer.RoundTripTimeVariance,
                PhotonNetwork.networkingPeer.ResentReliableCommands
            });
			
			GUILayout.Label(healthStatsGui);
       	}
		
		if (detailedStats)
        {
			string msgToLog = string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", new object[]
            {
                trafficStatsGui,
                averagePeriodGui,
                trafficStatsAverageGui,
				
				trafficStatsIncomingGui,
				trafficStatsOutgoingGui,
				healthStatsGui
			});
			Debug.Log(msgToLog);
        }

		GUILayout.EndScrollView();
	}

	protected override void OnUpdate ()
	{
		// Reads one finger touchs to scroll the window.
		if(Input.touchCount == 1)
		{
			Touch touch = Input.touches[0];
			if(touch.phase == TouchPhase.Moved)
			{
				// Adds the finger's vertical movement since the last frame to the offset that
				// BeginScrollView reads on the next GUI pass.
				scrollViewPos.y += touch.deltaPosition.y;
			}
		}
	}
}
