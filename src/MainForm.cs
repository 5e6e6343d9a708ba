/*
 * Drives a device-settings window over a serial port. The user picks or types a port, and Connect
 * opens an NXKTCommunicator, reads the settings into the controls, and only then enables the
 * settings groups and the write and sync buttons. Writing builds a settings value from the
 * controls on top of the last read copy in _settings, so values and bits that no control owns go
 * back unchanged. Firmware update closes the settings connection, runs an STKCommunicator through
 * sync, hardware checks, burn and verify on the same port, and reconnects on success. Every device
 * call runs synchronously inside a click handler.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace settingsapp
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Set only after a successful connect and cleared by DisconnectDevice, so it is null
        /// whenever the settings controls and the write and sync buttons are disabled.
        /// </summary>
        private NXKTCommunicator _comm;

        // The settings as last read, for the values that no control shows
        private NXKTCommunicator.DeviceSettings _settings;

        /// <summary>
        /// Index i of both arrays pairs with presets[i] in the settings, in the order of the
        /// on-screen labels 1 to 3.
        /// </summary>
        private NumericUpDown[] _presetMin;
        private NumericUpDown[] _presetSec;

        public MainForm()
        {
            InitializeComponent();

            _presetMin = new NumericUpDown[] { nudPreset0Min, nudPreset1Min, nudPreset2Min };
            _presetSec = new NumericUpDown[] { nudPreset0Sec, nudPreset1Sec, nudPreset2Sec };

            // The port list is taken once at start-up, but cbPort is not a drop-down list, so a
            // port that appears later can still be typed in.
            cbPort.Items.AddRange(SerialPort.GetPortNames());
            // Item order is the mapping: an item's index is the value sent to the device, and the
            // last alarm-type item stands for any alarm type of 4 or more.
            cbAlarmType.Items.AddRange(new object[] { strings.alarmType_0, strings.alarmType_1, strings.alarmType_2, strings.alarmType_3, strings.alarmType_generic });
            cbIdleType.Items.AddRange(new object[] { strings.idleType_0, strings.idleType_1, strings.idleType_2 });
            cbStartFromNonInput.Items.AddRange(new object[] { strings.startFromNonInput_0, strings.startFromNonInput_1 });
            cbPresetStartImmediate.Items.AddRange(new object[] { strings.desc_presetStartImmediate_0, strings.desc_presetStartImmediate_1 });

            // There is no communicator yet, so this only sets the disconnected labels and turns
            // the device controls off.
            DisconnectDevice();
        }

        private void SetStatus(string text)
        {
            lblStatus.Text = text;
            // Handlers call the device synchronously on the UI thread, so the strip is repainted
            // now. Without this, a status set just before a long call would not show until the
            // handler returned.
            statusStrip.Refresh();
        }

        // The port typed or picked, or null with a message when there is none
        private string SelectedPort()
        {
            string port = cbPort.Text.Trim();
            // Only emptiness is checked, and an entry of spaces alone counts as no port.
            if (port.Length == 0)
            {
                SetStatus(strings.msg_err_noportselected);
                return null;
            }

            return port;
        }

        private void SetConnected(bool connected)
        {
            grpSettings.Enabled = connected;
            grpPresets.Enabled = connected;
            btnWrite.Enabled = connected;
            btnSyncTime.Enabled = connected;
        }

        private void DisconnectDevice()
        {
            // Does nothing to the device when already disconnected, so it can run at start-up and
            // before every connect.
            if (_comm != null)
            {
                _comm.Disconnect();
                _comm = null;
            }

            lblPort.Text = strings.msg_0_disconnected;
            lblDevInfo.Text = "";
            SetConnected(false);
        }

        // Connect, show the device and read its settings
        private void ConnectDevice(string port)
        {
            // Any earlier connection is closed first, so a failed attempt leaves the form
            // disconnected rather than still on the old device.
            DisconnectDevice();
            SetStatus(strings.msg_communicating);

            // The communicator and settings stay in locals and reach the fields only once both the
            // connect and the read have succeeded.
            var comm = new NXKTCommunicator(port);
            var settings = new NXKTCommunicator.DeviceSettings();
            // ReadDeviceSettings runs only if Connect succeeded, and Disconnect is called after
            // either failure.
            if (!comm.Connect() || !comm.ReadDeviceSettings(ref settings))
            {
                comm.Disconnect();
                SetStatus(strings.msg_err_cantread);
                return;
            }

            _comm = comm;
            _settings = settings;
            ShowSettings(settings);
            lblPort.Text = string.Format(strings.msg_0, port);
            lblDevInfo.Text = string.Format(strings.msg_devinfo, comm.ModelString, comm.VersionString, comm.SerialString);
            SetConnected(true);
            SetStatus(strings.msg_connected);
        }

        private void ShowSettings(NXKTCommunicator.DeviceSettings s)
        {
            // Each value must lie in its control's designer range: 0 to 255, or 0 to 65535 for the
            // key beep frequency, 0 to 99 for preset minutes and 0 to 59 for preset seconds.
            // NumericUpDown rejects a Value outside its Minimum and Maximum.
            nudKeyBeepLength.Value = s.keyBeepLength;
            nudKeyBeepHz.Value = s.keyBeepHz;
            // Alarm types above 3 all select the last, generic item. For example, 7 shows as item
            // 4, and ReadControls writes the read 7 back while that item stays selected.
            cbAlarmType.SelectedIndex = s.alarmType < 4 ? s.alarmType : 4;
            nudAlarmDuration.Value = s.alarmDuration;
            nudIdleTimer.Value = s.idleTimer;
            cbIdleType.SelectedIndex = s.idleType < 2 ? s.idleType : 2;
            nudShuffleMode0.Value = s.shuffle_mode_0;
            nudShuffleMode1.Value = s.shuffle_mode_1;

            chkZeroSuppress.Checked = s.flags0.HasFlag(NXKTCommunicator.DeviceSettings.Flags0.ZeroSuppress);
            chkBrighter.Checked = s.flags0.HasFlag(NXKTCommunicator.DeviceSettings.Flags0.Brighter);
            chkRestoreLastTimer.Checked = s.flags0.HasFlag(NXKTCommunicator.DeviceSettings.Flags0.RestoreLastTimer);
            chkDisplay100thSecs.Checked = s.flags0.HasFlag(NXKTCommunicator.DeviceSettings.Flags0.Display100thSecsForUnder1min);
            // These two flags are shown as two-item lists, where index 1 means the flag is set and
            // index 0 means it is clear.
            cbStartFromNonInput.SelectedIndex = s.flags0.HasFlag(NXKTCommunicator.DeviceSettings.Flags0.StartFromNonInput) ? 1 : 0;
            cbPresetStartImmediate.SelectedIndex = s.flags0.HasFlag(NXKTCommunicator.DeviceSettings.Flags0.PresetStartImmediate) ? 1 : 0;

            chkCrossfade.Checked = s.transitionType.HasFlag(NXKTCommunicator.DeviceSettings.TransitionType.Crossfade);
            chkClickSound.Checked = s.transitionType.HasFlag(NXKTCommunicator.DeviceSettings.TransitionType.ClickSound);

            for (var i = 0; i < 3; ++i)
            {
                _presetMin[i].Value = s.presets[i].min;
                _presetSec[i].Value = s.presets[i].sec;
            }
        }

        // The controls back into settings; what no control shows stays as it was read
        private NXKTCommunicator.DeviceSettings ReadControls()
        {
            var s = new NXKTCommunicator.DeviceSettings();

            // The controls have no decimal places, so these casts drop nothing.
            s.keyBeepLength = (int)nudKeyBeepLength.Value;
            s.keyBeepHz = (int)nudKeyBeepHz.Value;
            s.alarmType = cbAlarmType.SelectedIndex < 4 ? cbAlarmType.SelectedIndex : _settings.alarmType;
            s.alarmDuration = (int)nudAlarmDuration.Value;
            s.idleTimer = (int)nudIdleTimer.Value;
            s.idleType = cbIdleType.SelectedIndex < 2 ? cbIdleType.SelectedIndex : _settings.idleType;
            s.shuffle_mode_0 = (int)nudShuffleMode0.Value;
            s.shuffle_mode_1 = (int)nudShuffleMode1.Value;

            // Only the six bits that have controls are cleared from the read flags, and every
            // other bit passes through. For example, if Brighter was set when read and its box is
            // now unchecked, the mask clears it and no line below sets it again, so it is written
            // clear.
            s.flags0 = _settings.flags0 & ~(NXKTCommunicator.DeviceSettings.Flags0.ZeroSuppress
                | NXKTCommunicator.DeviceSettings.Flags0.Brighter
                | NXKTCommunicator.DeviceSettings.Flags0.StartFromNonInput
                | NXKTCommunicator.DeviceSettings.Flags0.RestoreLastTimer
                | NXKTCommunicator.DeviceSettings.Flags0.PresetStartImmediate
                | NXKTCommunicator.DeviceSettings.Flags0.Display100thSecsForUnder1min);
            if (chkZeroSuppress.Checked)
                s.flags0 |= NXKTCommunicator.DeviceSettings.Flags0.ZeroSuppress;
            if (chkBrighter.Checked)
                s.flags0 |= NXKTCommunicator.DeviceSettings.Flags0.Brighter;
            if (chkRestoreLastTimer.Checked)
                s.flags0 |= NXKTCommunicator.DeviceSettings.Flags0.RestoreLastTimer;
            if (chkDisplay100thSecs.Checked)
                s.flags0 |= NXKTCommunicator.DeviceSettings.Flags0.Display100thSecsForUnder1min;
            if (cbStartFromNonInput.SelectedIndex == 1)
                s.flags0 |= NXKTCommunicator.DeviceSettings.Flags0.StartFromNonInput;
            if (cbPresetStartImmediate.SelectedIndex == 1)
                s.flags0 |= NXKTCommunicator.DeviceSettings.Flags0.PresetStartImmediate;

            // The same masking applies here, so only Crossfade and ClickSound follow the check
            // boxes.
            s.transitionType = _settings.transitionType & ~(NXKTCommunicator.DeviceSettings.TransitionType.Crossfade
                | NXKTCommunicator.DeviceSettings.TransitionType.ClickSound);
            if (chkCrossfade.Checked)
                s.transitionType |= NXKTCommunicator.DeviceSettings.TransitionType.Crossfade;
            if (chkClickSound.Checked)
                s.transitionType |= NXKTCommunicator.DeviceSettings.TransitionType.ClickSound;

            for (var i = 0; i < 3; ++i)
            {
                s.presets[i].min = (int)_presetMin[i].Value;
                s.presets[i].sec = (int)_presetSec[i].Value;
            }

            return s;
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            string port = SelectedPort();
            if (port != null)
                ConnectDevice(port);
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            // Only the port text is checked here. The button is enabled only while connected, so
            // _comm is set whenever it can be clicked.
            if (SelectedPort() == null)
                return;

            // The first status is painted before the blocking call, and the second replaces it
            // with the result.
            SetStatus(strings.msg_communicating);
            SetStatus(_comm.WriteDeviceSettings(ReadControls()) ? strings.msg_settingswritten : strings.msg_err_cantwrite);
        }

        private void btnSyncTime_Click(object sender, EventArgs e)
        {
            if (SelectedPort() == null)
                return;

            SetStatus(strings.msg_communicating);
            // The PC's local time at the moment of the click is sent.
            SetStatus(_comm.WriteTime(DateTime.Now) ? strings.msg_timesynched : strings.msg_err_cantwrite);
        }

        private void btnUpdateFirmware_Click(object sender, EventArgs e)
        {
            string port = SelectedPort();
            if (port == null)
                return;

            // Any answer but Yes, including closing the box, cancels before the connection is
            // touched.
            if (MessageBox.Show(this, strings.msgbox_updatewarning, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return;

            if (dlgOpenHex.ShowDialog(this) != DialogResult.OK)
                return;

            SetStatus(strings.msg_fwdownloading);
            Stream hexstream;
            try
            {
                // The file is opened before disconnecting, so a file that cannot be opened leaves
                // the settings connection as it was.
                hexstream = dlgOpenHex.OpenFile();
            }
            catch
            {
                SetStatus(strings.msg_err_fwcantdownload);
                return;
            }

            string error;
            using (hexstream)
            {
                // The bootloader is reached on the same port as the settings
                DisconnectDevice();
                SetStatus(strings.msg_checkinghw);

                // The STKCommunicator is closed after UpdateFirmware returns, whatever its result,
                // which frees the port for the reconnect below.
                var stk = new STKCommunicator(port);
                error = UpdateFirmware(stk, hexstream);
                stk.Close();
            }

            // On failure the form stays disconnected and shows the error. On success the reconnect
            // reads the settings again from the updated device.
            if (error != null)
                SetStatus(error);
            else
                ConnectDevice(port);
        }

        // The firmware steps after the port is open; null on success, else the message to show
        private string UpdateFirmware(STKCommunicator stk, Stream hexstream)
        {
            // Each step needs the one before it: sync with the bootloader first, then read its
            // version and the device signature, before anything is written. A negative value from
            // either check means failure.
            if (!stk.Initiate())
                return strings.msg_err_cantsync;
            if (stk.GetBootloaderVersion() < 0)
                return strings.msg_err_cantcheckhw;
            if (stk.GetDeviceSign() < 0)
                return strings.msg_err_unknowndev;

            SetStatus(strings.msg_fwwriting);
            if (!stk.BurnHex(hexstream))
                return strings.msg_err_fwcantwrite;

            SetStatus(strings.msg_fwverifying);
            // The same stream serves both passes, so it is rewound so that VerifyHex starts at the
            // beginning of the file after BurnHex has read from it.
            hexstream.Position = 0;
            if (!stk.VerifyHex(hexstream))
                return strings.msg_err_fwcantverify;

            return null;
        }
    }
}
