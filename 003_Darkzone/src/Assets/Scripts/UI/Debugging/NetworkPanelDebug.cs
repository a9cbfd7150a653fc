/*
 * Shows the packet history recorded by NetworkSessionRecorder one session at a time, and lets the
 * user step between sessions, toggle recording, clear the history and save every session to a text
 * file. SetNetworkSession is the one place that switches sessions: it moves the OnPacketAdded
 * subscription from the old session's message history to the new one and redraws the panel.
 * Received and sent packets are merged into one list ordered by receivedTime. The on-screen view
 * lists them newest first and reduces JSON packets to a response line, while the saved file keeps
 * the raw packet text oldest first. OnDisable clears the session, so no handler stays subscribed
 * while the panel is hidden.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Net.Session;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;
using System.IO;
using BelsaNex.ClientFramework.Utils;
using System;
using BelsaNex.ClientFramework.Net.Response;
using UnityEngine.UI;
using LitJson;

namespace Assets.Scripts.UI.Debugging
{
    public class NetworkPanelDebug : WindowPanel
    {
        public Text networkHistoryText;
        public Text currentNetworkSessionText;

        public Button backArrow;
        public Button forwardArrow;
        public Text pauseButtonText;

        private NetworkSession currentNetworkSession;

        /// <summary>
        /// Caps the lines shown by ConstructNetworkHistory. The count is checked after it is
        /// incremented, so a value of zero or below applies no cap.
        /// </summary>
        public int maxHistoryDisplay = 50;

        public void OnEnable()
        {
            NetworkSessionRecorder recorder = NetworkSessionRecorder.Instance();
            // The panel opens on the session the recorder reports as current.
            NetworkSession session = recorder.GetCurrentSessionHistory();
            SetNetworkSession(session);
            UpdateUI();

            // The label shows Pause while the history is attached to the network handler, and
            // Record while it is detached or there is no session.
            pauseButtonText.text = currentNetworkSession != null && currentNetworkSession.GetNetworkHistory().IsAttached() ? "Pause" : "Record";
        }

        public void OnDisable()
        {
            SetNetworkSession(null);
        }

        public void Pause()
        {
            if (currentNetworkSession == null) return;

            // Toggles recording: the history is either detached, or attached again to the client's
            // current network handler.
            bool attached = currentNetworkSession.GetNetworkHistory().IsAttached();
            if (attached)
            {
                currentNetworkSession.GetNetworkHistory().Detach();
            }
            else
            {
                NetworkHistory networkHistory = currentNetworkSession.GetNetworkHistory();
                networkHistory.Attach(GameClient.GetManager().GetNetworkHandler());
            }

            pauseButtonText.text = currentNetworkSession != null && currentNetworkSession.GetNetworkHistory().IsAttached() ? "Pause" : "Record";
        }

        public void Back()
        {
            List<NetworkSession> networkSessions = NetworkSessionRecorder.Instance().GetNetworkSessions();
            // Sessions are found by reference in the recorder's list. If the shown session is no
            // longer in the list, navigation does nothing.
            int currentIndex = networkSessions.IndexOf(currentNetworkSession);
            if (currentIndex < 0) return;

            int prevIndex = currentIndex - 1;
            // At index 0 there is no earlier session, so the method returns without change.
            if (prevIndex < 0 || prevIndex >= networkSessions.Count) return;

            SetNetworkSession(networkSessions[prevIndex]);
        }

        public void Forward()
        {
            List<NetworkSession> networkSessions = NetworkSessionRecorder.Instance().GetNetworkSessions();
            int currentIndex = networkSessions.IndexOf(currentNetworkSession);
            if (currentIndex < 0) return;

            int nextIndex = currentIndex + 1;
            // On the last session nextIndex equals Count, so the method returns.
            if (nextIndex < 0 || nextIndex >= networkSessions.Count) return;

            SetNetworkSession(networkSessions[nextIndex]);
        }

        private void UpdateUI()
        {
            currentNetworkSessionText.text = ConstructNetworkSessionText();
            networkHistoryText.text = ConstructNetworkHistory();
            UpdateArrows();
        }

        private void UpdateArrows()
        {
            // With no session the arrows keep whatever interactable state they had. For example,
            // index 0 of 3 sessions disables back and enables forward, and index 2 does the
            // reverse.
            if (currentNetworkSession == null) return;

            NetworkSessionRecorder recorder = NetworkSessionRecorder.Instance();
            List<NetworkSession> networkSessions = recorder.GetNetworkSessions();
            int currentIndex = networkSessions.IndexOf(currentNetworkSession);
            backArrow.interactable = currentIndex > 0;
            forwardArrow.interactable = currentIndex < networkSessions.Count - 1;
        }

        private void SetNetworkSession(NetworkSession networkSession)
        {
            // Unsubscribing before the switch means that packets arriving in a session that is no
            // longer shown do not redraw this panel.
            if (currentNetworkSession != null)
            {
                currentNetworkSession.GetNetworkHistory().GetMessageHistory().OnPacketAdded -= OnPacketAdded;
            }
            currentNetworkSession = networkSession;
            if (currentNetworkSession != null)
            {
                currentNetworkSession.GetNetworkHistory().GetMessageHistory().OnPacketAdded += OnPacketAdded;
            }
            UpdateUI();
        }

        private string ConstructNetworkSessionText()
        {
            if (currentNetworkSession == null) return string.Empty;

            NetworkSessionRecorder recorder = NetworkSessionRecorder.Instance();
            NetworkSession currentSession = recorder.GetCurrentSessionHistory();
            // The label is chosen by reference equality against the recorder's current session.
            if (currentSession == currentNetworkSession) return "Current Session";

            List<NetworkSession> networkSessions = recorder.GetNetworkSessions();
            int currentIndex = networkSessions.IndexOf(currentNetworkSession);
            if (currentIndex < 0) return "Previous Session";

            // The number is how many sessions follow this one in the list. With 4 sessions, index
            // 1 gives 4 - (1 + 1) = 2.
            return "Previous Session: " + (networkSessions.Count - (currentIndex + 1));
        }

        /// <summary>
        /// Only the history text is rebuilt on each packet; the session label and arrows are left
        /// as they were.
        /// </summary>
        private void OnPacketAdded(object sender, EventArgs e)
        {
            networkHistoryText.text = ConstructNetworkHistory();
        }

        private string ConstructNetworkHistory()
        {
            if (currentNetworkSession == null) return string.Empty;

            NetworkHistory networkHistory = currentNetworkSession.GetNetworkHistory();

            StringBuilder stringBuilder = new StringBuilder();
            MessageHistory messageHistory = networkHistory.GetMessageHistory();
            List<MessageHistoryEntry> received = messageHistory.GetReceivedPackets();
            List<MessageHistoryEntry> sent = messageHistory.GetSentPackets();
            // The merged list is sorted oldest first, so the loop walks from the end to print the
            // newest first. With 120 entries and a cap of 50, entries 119 down to 70 are shown.
            List<MessageHistoryEntry> all = MergePacketList(received, sent);
            int count = 0;
            for (int i = all.Count - 1; i >= 0; i--)
            {
                MessageHistoryEntry packet = all[i];
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Append(Environment.NewLine);
                }

                // Packets starting with '{' are parsed as JSON and reduced to one response line;
                // any other packet is printed as it is.
                if (packet.packet.StartsWith('{'))
                {
                    JsonData jsonData = JsonUtils.ConvertToJsonData(packet.packet);
                    // A request_id above 1 is printed on the line, while 0 or 1 gives a plain
                    // "response:" prefix.
                    int requestId = jsonData.Get("data").Get("request_id").GetInt(false);
                    bool isJsonResponse = jsonData.Get("type") != null;
                    JsonResponse response = new JsonResponse(jsonData);
                    if (requestId > 1)
                    {
                        stringBuilder.Append("response " + requestId + ": ");
                    }
                    else
                    {
                        stringBuilder.Append("response: ");
                    }

                    // A packet without a type field counts as success whatever its parsed success
                    // flag says. Otherwise the error and its message are shown.
                    if (response.success || !isJsonResponse)
                    {
                        stringBuilder.Append("success");
                    }
                    else
                    {
                        stringBuilder.Append(response.error + " error message: " + response.errorMessage);
                    }
                }
                else
                {
                    stringBuilder.Append(packet.packet);
                }

                count++;
                if (count == maxHistoryDisplay) break;
            }

            return stringBuilder.ToString();
        }

        private List<MessageHistoryEntry> MergePacketList(List<MessageHistoryEntry> packetsReceived, List<MessageHistoryEntry> packetsSent)
        {
            // Capacity is preset to both counts. List.Sort is not stable, so entries with equal
            // times may come out in either order.
            List<MessageHistoryEntry> allMessages = new List<MessageHistoryEntry>(packetsReceived.Count + packetsSent.Count);
            allMessages.AddRange(packetsReceived);
            allMessages.AddRange(packetsSent);
            allMessages.Sort(SortByTime);
            return allMessages;
        }

        private int SortByTime(MessageHistoryEntry a, MessageHistoryEntry b)
        {
            // Both received and sent entries are ordered by their receivedTime field, ascending.
            long time = a.receivedTime;
            return time.CompareTo(b.receivedTime);
        }

        public void Close()
        {
            ActivityManager.Close(false);
        }

        public void ClearHistory()
        {
            // The handler is taken off during Reset and then re-added by fetching the message
            // history again. It therefore ends up on whatever message history the network history
            // holds after Reset.
            currentNetworkSession.GetNetworkHistory().GetMessageHistory().OnPacketAdded -= OnPacketAdded;
            currentNetworkSession.GetNetworkHistory().Reset();
            currentNetworkSession.GetNetworkHistory().GetMessageHistory().OnPacketAdded += OnPacketAdded;
            networkHistoryText.text = null;
        }

        public void SaveHistory()
        {
            StringBuilder stringBuilder = new StringBuilder();
            List<NetworkSession> networkSessions = NetworkSessionRecorder.Instance().GetNetworkSessions();

            // Every session in the recorder is written, not only the shown one, with one raw
            // packet per line and each session oldest first.
            foreach (NetworkSession session in networkSessions)
            {
                SaveMessageHistory(stringBuilder, session);
            }

            DateTime time = DateTime.Now;
            // The name carries only day, month and year without zero padding, so every save on the
            // same day uses the same path.
            string fileName = Path.Combine(Application.persistentDataPath, "" + time.Day + "_" + time.Month + "_" + time.Year + "_networkhistory.txt");

            FileUtils.Save(FileUtils.GetBytes(stringBuilder.ToString()), fileName);
            GenericToastPanel.ShowToast("Network History Saved", "Network history saved to: " + fileName);
            // After saving, the file path is passed to Process.Start so the operating system opens
            // it with its associated program.
            Process.Start(fileName);
        }

        private void SaveMessageHistory(StringBuilder stringBuilder, NetworkSession session)
        {
            MessageHistory messageHistory = session.GetNetworkHistory().GetMessageHistory();
            List<MessageHistoryEntry> received = messageHistory.GetReceivedPackets();
            List<MessageHistoryEntry> sent = messageHistory.GetSentPackets();
            List<MessageHistoryEntry> all = MergePacketList(received, sent);
            foreach (MessageHistoryEntry packet in all)
            {
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Append(Environment.NewLine);
                }

                stringBuilder.Append(packet.packet);
            }
        }

        public override bool BlockInput()
        {
            return false;
        }

        public override bool DisableBlur()
        {
            return true;
        }
    }
}
