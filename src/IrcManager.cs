/*
 * Connects to an IRC server, joins one channel and turns that channel's chat lines into
 * MessageReceived events tagged with the sender's role, while copying raw traffic to an optional
 * log window. Start builds a client, connects, runs Listen on a separate thread and blocks its
 * caller until registration or a 10-second timeout. The client callbacks chain the handshake:
 * connecting triggers the login, registration triggers the channel join, and each channel message
 * is filtered and classified against the four nick lists. Those callbacks run on the listening
 * thread, so log lines are marshalled to the dialog's own thread.
 */
namespace SyleLin {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Threading;
    using Meebey.SmartIrc4net;
    using global::SyleLin.IrcManagment;
    
    public class IrcManager : IDisposable {

        #region IRC Events

        public delegate void ConnectionEstablishedEventHandler(object sender, EventArgs e);
        /// <summary>
        /// ConnectionEstablished and ConnectionFailed are raised only from Start, on the thread
        /// that called it.
        /// </summary>
        public event ConnectionEstablishedEventHandler ConnectionEstablished;

        public delegate void ConnectionFailedEventHandler(object sender, EventArgs e);
        public event ConnectionFailedEventHandler ConnectionFailed;

        public delegate void MessageReceivedEventHandler(object sender, IrcManagerMessageReceivedEventArgs e);
        /// <summary>
        /// Raised from ChannelMessageReceived on the listening thread, so handlers that touch UI
        /// controls must marshal to their own thread.
        /// </summary>
        public event MessageReceivedEventHandler MessageReceived;

        #endregion

        #region Lists

        /// <summary>
        /// Each list setter turns null into an empty list, so the Any lookups in
        /// ChannelMessageReceived never meet a null list. The getters hand out the live list, so a
        /// caller's edits apply from the next message on.
        /// </summary>
        private List<string> _moderatorList = new List<string>();
        public List<string> ModeratorList {
            get { return _moderatorList; }
            set { _moderatorList = (value == null) ? new List<string>() : value; }
        }

        private List<string> _friendList = new List<string>();
        public List<string> FriendList {
            get { return _friendList; }
            set { _friendList = (value == null) ? new List<string>() : value; }
        }

        private List<string> _foeList = new List<string>();
        public List<string> FoeList {
            get { return _foeList; }
            set { _foeList = (value == null) ? new List<string>() : value; }
        }

        private List<string> _ignoreList = new List<string>();
        public List<string> IgnoreList {
            get { return _ignoreList; }
            set { _ignoreList = (value == null) ? new List<string>() : value; }
        }

        #endregion
        
        #region Members

        private LogDialog _logDialog;
        private IrcManagerSettings _settings;
        private IrcClient _client;
        private Object _lock = new Object();

        /// <summary>
        /// Both properties report false until Start has created a client.
        /// </summary>
        public bool IsRegistered {
            get {
                if (_client == null) { return false; }
                return _client.IsRegistered;
            }
        }

        public bool IsConnected {
            get {
                if (_client == null) { return false; }
                return _client.IsConnected; }
            }
        #endregion

        public IrcManager(IrcManagerSettings settings) {
            _settings = settings;
        }

        /// <summary>
        /// Not modal; the dialog belongs to the calling thread.
        /// </summary>
        public void ShowLogDialog(SyleLinSettings settings) {
            // Each call creates a new dialog and replaces the reference, so AddLogMessage and
            // Dispose only reach the most recent one.
            _logDialog = new LogDialog(settings);
            _logDialog.Show();
        }

        /// <summary>
        /// Lines arrive on the IRC listening thread, so the dialog's own thread appends them; once
        /// the dialog is closed its handle is gone and lines are dropped.
        /// </summary>
        public void AddLogMessage(String message) {
            if (_logDialog != null && _logDialog.IsHandleCreated) {
                _logDialog.BeginInvoke(new Action<String>(_logDialog.AddMessage), message);
            }
        }
        
        #region Irc

        private void RaiseConnectionEstablished() {
            if (ConnectionEstablished != null) {
                ConnectionEstablished(this, new EventArgs());
            }
        }

        private void RaiseConnectionFailed() {
            if (ConnectionFailed != null) {
                ConnectionFailed(this, new EventArgs());
            }
        }

        public void Start() {
            // Disconnects a client left connected by an earlier call before the field is replaced.
            Stop();
            _client = new IrcClient();
            _client.Encoding = System.Text.Encoding.UTF8;
            // The library waits this many milliseconds between queued outgoing lines.
            _client.SendDelay = 1505;
            // Channel syncing keeps the per-channel user data that GetChannelUser reads for the
            // operator check in ChannelMessageReceived.
            _client.ActiveChannelSyncing = true;
            _client.OnConnected += ClientConnected;
            _client.OnRegistered += ClientRegistered;
            _client.OnJoin += ClientJoinedChannel;
            _client.OnChannelMessage += ChannelMessageReceived;
            _client.OnConnectionError += ClientConnectionError;
            _client.OnError += ClientError;
            _client.OnQueryMessage += ClientQueryMessage;
            _client.OnRawMessage += ClientOnRawMessage; 
            using (ManualResetEventSlim regEvent = new ManualResetEventSlim(false)) {
                // This second OnRegistered handler runs alongside ClientRegistered and only
                // releases the wait below. The event is local, so each Start waits for its own
                // registration.
                _client.OnRegistered += (s, e) => {
                    regEvent.Set();
                };

                try {
                    // A ConnectionException ends Start with ConnectionFailed, and no listening
                    // thread is started.
                    _client.Connect(_settings.HostName, _settings.Port);
                }
                catch (ConnectionException) {
                    RaiseConnectionFailed();
                    return;
                }
                // Listen blocks while it reads and dispatches server lines, so it runs on its own
                // thread. The login and registration callbacks fire from there and set regEvent.
                Thread t = new Thread(IrcListenThread);
                t.Start();
                // If registration has not arrived within 10000 ms, ConnectionFailed is raised and
                // the client is disconnected.
                if (!regEvent.Wait(10000)) {
                    RaiseConnectionFailed();
                    Stop();
                }
                else {
                    RaiseConnectionEstablished();
                }
            }
        }

        private void IrcListenThread() {
            _client.Listen();
            if (_client != null && _client.IsConnected) {
                _client.Disconnect();
            }
        }

        private void ClientConnected(object sender, EventArgs e) {
            AddLogMessage("Client connected.");
            // Runs on the listening thread as soon as the socket connects. The 0 is the user-mode
            // argument, and the remaining values come straight from the settings.
            _client.Login(_settings.NickName, _settings.RealName, 0, _settings.UserName, _settings.Password);
        }

        private void ClientRegistered(object sender, EventArgs e) {
            AddLogMessage("Client registered.");
            // The channel name is stored without the leading '#'. It is added here and in
            // ChannelMessageReceived, so a setting of "example" joins "#example".
            _client.RfcJoin("#" + _settings.ChannelName);
        }

        private void ClientJoinedChannel(object sender, JoinEventArgs e) {
            AddLogMessage(e.Data.RawMessage);
        }

        private void ChannelMessageReceived(object sender, IrcEventArgs e) {
            AddLogMessage(e.Data.RawMessage);
            // Lines from other channels, or from a nick that IsLike matches against an ignore
            // entry, are still logged but raise no event.
            if (e.Data.Channel.IsLike("#" + _settings.ChannelName) &&
                !_ignoreList.Any(i => i.IsLike(e.Data.Nick))) {
                IrcManagerMessageReceivedEventArgs ea = new IrcManagerMessageReceivedEventArgs() {
                    NickName = e.Data.Nick,
                    Message = e.Data.Message
                };
                // The first match wins: broadcaster, then moderator, friend and foe lists. A nick
                // on both FriendList and FoeList is reported as Friend.
                if (e.Data.Nick.IsLike(_settings.BroadcasterNickName)) {
                    ea.Source = IrcManagerMessageSource.Broadcaster;
                } else if (_moderatorList.Any(i => i.IsLike(e.Data.Nick))) {
                    ea.Source = IrcManagerMessageSource.Moderator;
                } else if (_friendList.Any(i => i.IsLike(e.Data.Nick))) {
                    ea.Source = IrcManagerMessageSource.Friend;
                } else if (_foeList.Any(i => i.IsLike(e.Data.Nick))) {
                    ea.Source = IrcManagerMessageSource.Foe;
                }
                else {
                    // Only nicks found on no list fall back to the channel's operator flag. An
                    // unknown user, which returns null, counts as User.
                    ChannelUser user = _client.GetChannelUser(e.Data.Channel, e.Data.Nick);
                    if (user != null && user.IsOp) {
                        ea.Source = IrcManagerMessageSource.Moderator;
                    } else {
                        ea.Source = IrcManagerMessageSource.User;
                    }
                }
                if (MessageReceived != null) {
                    MessageReceived(this, ea);
                }
            }
        }

        private void ClientConnectionError(object sender, EventArgs e) {
            AddLogMessage("Unknown connection error.");
        }

        private void ClientError(object sender, ErrorEventArgs e) {
            AddLogMessage(e.Data.RawMessage);
        }

        private void ClientOnRawMessage(object sender, IrcEventArgs e) {
            AddLogMessage(e.Data.RawMessage);
        }

        private void ClientQueryMessage(object sender, IrcEventArgs e) {
            AddLogMessage(e.Data.RawMessage);
        }

        /// <summary>
        /// Stop only disconnects and keeps the client reference, so IsConnected and IsRegistered
        /// keep reading that same client.
        /// </summary>
        public void Stop() {
            if (_client != null && _client.IsConnected) {
                _client.Disconnect();
            }
        }

        public void Dispose() {
            if (_logDialog != null) {
                // The open forms are copied with ToArray before the loop, so closing the dialog
                // does not change the collection being walked. The dialog is closed only if it is
                // still among the open forms.
                foreach (Form frm in Application.OpenForms.Cast<Form>().ToArray()) {
                    if (_logDialog == frm) {
                        _logDialog.Close();
                    }
                }
                if (_logDialog.IsDisposed) {
                    _logDialog.Dispose();
                }
            }
            if (_client != null && _client.IsConnected) {
                _client.Disconnect();
            }
        }
        #endregion
    }
}
