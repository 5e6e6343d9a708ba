namespace settingsapp
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPortCaption = new System.Windows.Forms.Label();
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.lblPort = new System.Windows.Forms.Label();
            this.lblDevInfo = new System.Windows.Forms.Label();
            this.btnWrite = new System.Windows.Forms.Button();
            this.btnSyncTime = new System.Windows.Forms.Button();
            this.btnUpdateFirmware = new System.Windows.Forms.Button();
            this.grpSettings = new System.Windows.Forms.GroupBox();
            this.grpPresets = new System.Windows.Forms.GroupBox();
            this.lblKeyBeepLength = new System.Windows.Forms.Label();
            this.nudKeyBeepLength = new System.Windows.Forms.NumericUpDown();
            this.lblKeyBeepHz = new System.Windows.Forms.Label();
            this.nudKeyBeepHz = new System.Windows.Forms.NumericUpDown();
            this.lblAlarmType = new System.Windows.Forms.Label();
            this.cbAlarmType = new System.Windows.Forms.ComboBox();
            this.lblAlarmDuration = new System.Windows.Forms.Label();
            this.nudAlarmDuration = new System.Windows.Forms.NumericUpDown();
            this.lblIdleTimer = new System.Windows.Forms.Label();
            this.nudIdleTimer = new System.Windows.Forms.NumericUpDown();
            this.lblIdleType = new System.Windows.Forms.Label();
            this.cbIdleType = new System.Windows.Forms.ComboBox();
            this.lblShuffleMode0 = new System.Windows.Forms.Label();
            this.nudShuffleMode0 = new System.Windows.Forms.NumericUpDown();
            this.lblShuffleMode1 = new System.Windows.Forms.Label();
            this.nudShuffleMode1 = new System.Windows.Forms.NumericUpDown();
            this.chkZeroSuppress = new System.Windows.Forms.CheckBox();
            this.chkBrighter = new System.Windows.Forms.CheckBox();
            this.chkRestoreLastTimer = new System.Windows.Forms.CheckBox();
            this.chkDisplay100thSecs = new System.Windows.Forms.CheckBox();
            this.chkCrossfade = new System.Windows.Forms.CheckBox();
            this.chkClickSound = new System.Windows.Forms.CheckBox();
            this.lblStartFromNonInput = new System.Windows.Forms.Label();
            this.cbStartFromNonInput = new System.Windows.Forms.ComboBox();
            this.lblPresetStartImmediate = new System.Windows.Forms.Label();
            this.cbPresetStartImmediate = new System.Windows.Forms.ComboBox();
            this.lblPreset0 = new System.Windows.Forms.Label();
            this.nudPreset0Min = new System.Windows.Forms.NumericUpDown();
            this.nudPreset0Sec = new System.Windows.Forms.NumericUpDown();
            this.lblPreset1 = new System.Windows.Forms.Label();
            this.nudPreset1Min = new System.Windows.Forms.NumericUpDown();
            this.nudPreset1Sec = new System.Windows.Forms.NumericUpDown();
            this.lblPreset2 = new System.Windows.Forms.Label();
            this.nudPreset2Min = new System.Windows.Forms.NumericUpDown();
            this.nudPreset2Sec = new System.Windows.Forms.NumericUpDown();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.dlgOpenHex = new System.Windows.Forms.OpenFileDialog();
            this.grpSettings.SuspendLayout();
            this.grpPresets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudKeyBeepLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudKeyBeepHz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAlarmDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudIdleTimer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudShuffleMode0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudShuffleMode1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPreset0Min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPreset0Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPreset1Min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPreset1Sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPreset2Min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPreset2Sec)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPortCaption
            // 
            this.lblPortCaption.AutoSize = true;
            this.lblPortCaption.Location = new System.Drawing.Point(12, 15);
            this.lblPortCaption.Name = "lblPortCaption";
            this.lblPortCaption.Text = "Port:";
            // 
            // cbPort
            // 
            this.cbPort.FormattingEnabled = true;
            this.cbPort.Location = new System.Drawing.Point(60, 12);
            this.cbPort.Name = "cbPort";
            this.cbPort.Size = new System.Drawing.Size(180, 21);
            this.cbPort.TabIndex = 0;
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(250, 10);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(90, 23);
            this.btnConnect.TabIndex = 1;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(350, 15);
            this.lblPort.Name = "lblPort";
            // 
            // lblDevInfo
            // 
            this.lblDevInfo.AutoSize = true;
            this.lblDevInfo.Location = new System.Drawing.Point(12, 45);
            this.lblDevInfo.Name = "lblDevInfo";
            // 
            // grpSettings
            // 
            this.grpSettings.Controls.Add(this.lblKeyBeepLength);
            this.grpSettings.Controls.Add(this.nudKeyBeepLength);
            this.grpSettings.Controls.Add(this.lblKeyBeepHz);
            this.grpSettings.Controls.Add(this.nudKeyBeepHz);
            this.grpSettings.Controls.Add(this.lblAlarmType);
            this.grpSettings.Controls.Add(this.cbAlarmType);
            this.grpSettings.Controls.Add(this.lblAlarmDuration);
            this.grpSettings.Controls.Add(this.nudAlarmDuration);
            this.grpSettings.Controls.Add(this.lblIdleTimer);
            this.grpSettings.Controls.Add(this.nudIdleTimer);
            this.grpSettings.Controls.Add(this.lblIdleType);
            this.grpSettings.Controls.Add(this.cbIdleType);
            this.grpSettings.Controls.Add(this.lblShuffleMode0);
            this.grpSettings.Controls.Add(this.nudShuffleMode0);
            this.grpSettings.Controls.Add(this.lblShuffleMode1);
            this.grpSettings.Controls.Add(this.nudShuffleMode1);
            this.grpSettings.Controls.Add(this.chkZeroSuppress);
            this.grpSettings.Controls.Add(this.chkBrighter);
            this.grpSettings.Controls.Add(this.chkRestoreLastTimer);
            this.grpSettings.Controls.Add(this.chkDisplay100thSecs);
            this.grpSettings.Controls.Add(this.chkCrossfade);
            this.grpSettings.Controls.Add(this.chkClickSound);
            this.grpSettings.Controls.Add(this.lblStartFromNonInput);
            this.grpSettings.Controls.Add(this.cbStartFromNonInput);
            this.grpSettings.Controls.Add(this.lblPresetStartImmediate);
            this.grpSettings.Controls.Add(this.cbPresetStartImmediate);
            this.grpSettings.Enabled = false;
            this.grpSettings.Location = new System.Drawing.Point(12, 95);
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.Size = new System.Drawing.Size(536, 255);
            this.grpSettings.TabIndex = 2;
            this.grpSettings.TabStop = false;
            this.grpSettings.Text = "Settings";
            // 
            // lblKeyBeepLength
            // 
            this.lblKeyBeepLength.AutoSize = true;
            this.lblKeyBeepLength.Location = new System.Drawing.Point(10, 25);
            this.lblKeyBeepLength.Name = "lblKeyBeepLength";
            this.lblKeyBeepLength.Text = "Key beep length:";
            // 
            // nudKeyBeepLength
            // 
            this.nudKeyBeepLength.Location = new System.Drawing.Point(150, 22);
            this.nudKeyBeepLength.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudKeyBeepLength.Name = "nudKeyBeepLength";
            this.nudKeyBeepLength.Size = new System.Drawing.Size(120, 20);
            this.nudKeyBeepLength.TabIndex = 0;
            // 
            // lblKeyBeepHz
            // 
            this.lblKeyBeepHz.AutoSize = true;
            this.lblKeyBeepHz.Location = new System.Drawing.Point(10, 52);
            this.lblKeyBeepHz.Name = "lblKeyBeepHz";
            this.lblKeyBeepHz.Text = "Key beep frequency (Hz):";
            // 
            // nudKeyBeepHz
            // 
            this.nudKeyBeepHz.Location = new System.Drawing.Point(150, 49);
            this.nudKeyBeepHz.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudKeyBeepHz.Name = "nudKeyBeepHz";
            this.nudKeyBeepHz.Size = new System.Drawing.Size(120, 20);
            this.nudKeyBeepHz.TabIndex = 1;
            // 
            // lblAlarmType
            // 
            this.lblAlarmType.AutoSize = true;
            this.lblAlarmType.Location = new System.Drawing.Point(10, 79);
            this.lblAlarmType.Name = "lblAlarmType";
            this.lblAlarmType.Text = "Alarm type:";
            // 
            // cbAlarmType
            // 
            this.cbAlarmType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAlarmType.FormattingEnabled = true;
            this.cbAlarmType.Location = new System.Drawing.Point(150, 76);
            this.cbAlarmType.Name = "cbAlarmType";
            this.cbAlarmType.Size = new System.Drawing.Size(140, 21);
            this.cbAlarmType.TabIndex = 2;
            // 
            // lblAlarmDuration
            // 
            this.lblAlarmDuration.AutoSize = true;
            this.lblAlarmDuration.Location = new System.Drawing.Point(10, 106);
            this.lblAlarmDuration.Name = "lblAlarmDuration";
            this.lblAlarmDuration.Text = "Alarm duration:";
            // 
            // nudAlarmDuration
            // 
            this.nudAlarmDuration.Location = new System.Drawing.Point(150, 103);
            this.nudAlarmDuration.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudAlarmDuration.Name = "nudAlarmDuration";
            this.nudAlarmDuration.Size = new System.Drawing.Size(120, 20);
            this.nudAlarmDuration.TabIndex = 3;
            // 
            // lblIdleTimer
            // 
            this.lblIdleTimer.AutoSize = true;
            this.lblIdleTimer.Location = new System.Drawing.Point(10, 133);
            this.lblIdleTimer.Name = "lblIdleTimer";
            this.lblIdleTimer.Text = "Idle timer:";
            // 
            // nudIdleTimer
            // 
            this.nudIdleTimer.Location = new System.Drawing.Point(150, 130);
            this.nudIdleTimer.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudIdleTimer.Name = "nudIdleTimer";
            this.nudIdleTimer.Size = new System.Drawing.Size(120, 20);
            this.nudIdleTimer.TabIndex = 4;
            // 
            // lblIdleType
            // 
            this.lblIdleType.AutoSize = true;
            this.lblIdleType.Location = new System.Drawing.Point(10, 160);
            this.lblIdleType.Name = "lblIdleType";
            this.lblIdleType.Text = "Idle type:";
            // 
            // cbIdleType
            // 
            this.cbIdleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbIdleType.FormattingEnabled = true;
            this.cbIdleType.Location = new System.Drawing.Point(150, 157);
            this.cbIdleType.Name = "cbIdleType";
            this.cbIdleType.Size = new System.Drawing.Size(140, 21);
            this.cbIdleType.TabIndex = 5;
            // 
            // lblShuffleMode0
            // 
            this.lblShuffleMode0.AutoSize = true;
            this.lblShuffleMode0.Location = new System.Drawing.Point(10, 187);
            this.lblShuffleMode0.Name = "lblShuffleMode0";
            this.lblShuffleMode0.Text = "Shuffle mode 0:";
            // 
            // nudShuffleMode0
            // 
            this.nudShuffleMode0.Location = new System.Drawing.Point(150, 184);
            this.nudShuffleMode0.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudShuffleMode0.Name = "nudShuffleMode0";
            this.nudShuffleMode0.Size = new System.Drawing.Size(120, 20);
            this.nudShuffleMode0.TabIndex = 6;
            // 
            // lblShuffleMode1
            // 
            this.lblShuffleMode1.AutoSize = true;
            this.lblShuffleMode1.Location = new System.Drawing.Point(10, 214);
            this.lblShuffleMode1.Name = "lblShuffleMode1";
            this.lblShuffleMode1.Text = "Shuffle mode 1:";
            // 
            // nudShuffleMode1
            // 
            this.nudShuffleMode1.Location = new System.Drawing.Point(150, 211);
            this.nudShuffleMode1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudShuffleMode1.Name = "nudShuffleMode1";
            this.nudShuffleMode1.Size = new System.Drawing.Size(120, 20);
            this.nudShuffleMode1.TabIndex = 7;
            // 
            // chkZeroSuppress
            // 
            this.chkZeroSuppress.AutoSize = true;
            this.chkZeroSuppress.Location = new System.Drawing.Point(300, 22);
            this.chkZeroSuppress.Name = "chkZeroSuppress";
            this.chkZeroSuppress.TabIndex = 8;
            this.chkZeroSuppress.Text = "Zero suppress";
            this.chkZeroSuppress.UseVisualStyleBackColor = true;
            // 
            // chkBrighter
            // 
            this.chkBrighter.AutoSize = true;
            this.chkBrighter.Location = new System.Drawing.Point(300, 45);
            this.chkBrighter.Name = "chkBrighter";
            this.chkBrighter.TabIndex = 9;
            this.chkBrighter.Text = "Brighter";
            this.chkBrighter.UseVisualStyleBackColor = true;
            // 
            // chkRestoreLastTimer
            // 
            this.chkRestoreLastTimer.AutoSize = true;
            this.chkRestoreLastTimer.Location = new System.Drawing.Point(300, 68);
            this.chkRestoreLastTimer.Name = "chkRestoreLastTimer";
            this.chkRestoreLastTimer.TabIndex = 10;
            this.chkRestoreLastTimer.Text = "Restore last timer";
            this.chkRestoreLastTimer.UseVisualStyleBackColor = true;
            // 
            // chkDisplay100thSecs
            // 
            this.chkDisplay100thSecs.AutoSize = true;
            this.chkDisplay100thSecs.Location = new System.Drawing.Point(300, 91);
            this.chkDisplay100thSecs.Name = "chkDisplay100thSecs";
            this.chkDisplay100thSecs.TabIndex = 11;
            this.chkDisplay100thSecs.Text = "Show 1/100 s under 1 minute";
            this.chkDisplay100thSecs.UseVisualStyleBackColor = true;
            // 
            // chkCrossfade
            // 
            this.chkCrossfade.AutoSize = true;
            this.chkCrossfade.Location = new System.Drawing.Point(300, 114);
            this.chkCrossfade.Name = "chkCrossfade";
            this.chkCrossfade.TabIndex = 12;
            this.chkCrossfade.Text = "Crossfade";
            this.chkCrossfade.UseVisualStyleBackColor = true;
            // 
            // chkClickSound
            // 
            this.chkClickSound.AutoSize = true;
            this.chkClickSound.Location = new System.Drawing.Point(300, 137);
            this.chkClickSound.Name = "chkClickSound";
            this.chkClickSound.TabIndex = 13;
            this.chkClickSound.Text = "Click sound";
            this.chkClickSound.UseVisualStyleBackColor = true;
            // 
            // lblStartFromNonInput
            // 
            this.lblStartFromNonInput.AutoSize = true;
            this.lblStartFromNonInput.Location = new System.Drawing.Point(300, 163);
            this.lblStartFromNonInput.Name = "lblStartFromNonInput";
            this.lblStartFromNonInput.Text = "Start from non-input:";
            // 
            // cbStartFromNonInput
            // 
            this.cbStartFromNonInput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStartFromNonInput.FormattingEnabled = true;
            this.cbStartFromNonInput.Location = new System.Drawing.Point(300, 179);
            this.cbStartFromNonInput.Name = "cbStartFromNonInput";
            this.cbStartFromNonInput.Size = new System.Drawing.Size(220, 21);
            this.cbStartFromNonInput.TabIndex = 14;
            // 
            // lblPresetStartImmediate
            // 
            this.lblPresetStartImmediate.AutoSize = true;
            this.lblPresetStartImmediate.Location = new System.Drawing.Point(300, 206);
            this.lblPresetStartImmediate.Name = "lblPresetStartImmediate";
            this.lblPresetStartImmediate.Text = "Preset start:";
            // 
            // cbPresetStartImmediate
            // 
            this.cbPresetStartImmediate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPresetStartImmediate.FormattingEnabled = true;
            this.cbPresetStartImmediate.Location = new System.Drawing.Point(300, 222);
            this.cbPresetStartImmediate.Name = "cbPresetStartImmediate";
            this.cbPresetStartImmediate.Size = new System.Drawing.Size(220, 21);
            this.cbPresetStartImmediate.TabIndex = 15;
            // 
            // grpPresets
            // 
            this.grpPresets.Controls.Add(this.lblPreset0);
            this.grpPresets.Controls.Add(this.nudPreset0Min);
            this.grpPresets.Controls.Add(this.nudPreset0Sec);
            this.grpPresets.Controls.Add(this.lblPreset1);
            this.grpPresets.Controls.Add(this.nudPreset1Min);
            this.grpPresets.Controls.Add(this.nudPreset1Sec);
            this.grpPresets.Controls.Add(this.lblPreset2);
            this.grpPresets.Controls.Add(this.nudPreset2Min);
            this.grpPresets.Controls.Add(this.nudPreset2Sec);
            this.grpPresets.Enabled = false;
            this.grpPresets.Location = new System.Drawing.Point(12, 356);
            this.grpPresets.Name = "grpPresets";
            this.grpPresets.Size = new System.Drawing.Size(536, 55);
            this.grpPresets.TabIndex = 3;
            this.grpPresets.TabStop = false;
            this.grpPresets.Text = "Presets (min, s)";
            // 
            // lblPreset0
            // 
            this.lblPreset0.AutoSize = true;
            this.lblPreset0.Location = new System.Drawing.Point(10, 24);
            this.lblPreset0.Name = "lblPreset0";
            this.lblPreset0.Text = "1:";
            // 
            // nudPreset0Min
            // 
            this.nudPreset0Min.Location = new System.Drawing.Point(30, 21);
            this.nudPreset0Min.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nudPreset0Min.Name = "nudPreset0Min";
            this.nudPreset0Min.Size = new System.Drawing.Size(50, 20);
            this.nudPreset0Min.TabIndex = 0;
            // 
            // nudPreset0Sec
            // 
            this.nudPreset0Sec.Location = new System.Drawing.Point(85, 21);
            this.nudPreset0Sec.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.nudPreset0Sec.Name = "nudPreset0Sec";
            this.nudPreset0Sec.Size = new System.Drawing.Size(50, 20);
            this.nudPreset0Sec.TabIndex = 1;
            // 
            // lblPreset1
            // 
            this.lblPreset1.AutoSize = true;
            this.lblPreset1.Location = new System.Drawing.Point(185, 24);
            this.lblPreset1.Name = "lblPreset1";
            this.lblPreset1.Text = "2:";
            // 
            // nudPreset1Min
            // 
            this.nudPreset1Min.Location = new System.Drawing.Point(205, 21);
            this.nudPreset1Min.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nudPreset1Min.Name = "nudPreset1Min";
            this.nudPreset1Min.Size = new System.Drawing.Size(50, 20);
            this.nudPreset1Min.TabIndex = 2;
            // 
            // nudPreset1Sec
            // 
            this.nudPreset1Sec.Location = new System.Drawing.Point(260, 21);
            this.nudPreset1Sec.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.nudPreset1Sec.Name = "nudPreset1Sec";
            this.nudPreset1Sec.Size = new System.Drawing.Size(50, 20);
            this.nudPreset1Sec.TabIndex = 3;
            // 
            // lblPreset2
            // 
            this.lblPreset2.AutoSize = true;
            this.lblPreset2.Location = new System.Drawing.Point(360, 24);
            this.lblPreset2.Name = "lblPreset2";
            this.lblPreset2.Text = "3:";
            // 
            // nudPreset2Min
            // 
            this.nudPreset2Min.Location = new System.Drawing.Point(380, 21);
            this.nudPreset2Min.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nudPreset2Min.Name = "nudPreset2Min";
            this.nudPreset2Min.Size = new System.Drawing.Size(50, 20);
            this.nudPreset2Min.TabIndex = 4;
            // 
            // nudPreset2Sec
            // 
            this.nudPreset2Sec.Location = new System.Drawing.Point(435, 21);
            this.nudPreset2Sec.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.nudPreset2Sec.Name = "nudPreset2Sec";
            this.nudPreset2Sec.Size = new System.Drawing.Size(50, 20);
            this.nudPreset2Sec.TabIndex = 5;
            // 
            // btnWrite
            // 
            this.btnWrite.Enabled = false;
            this.btnWrite.Location = new System.Drawing.Point(12, 420);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(120, 23);
            this.btnWrite.TabIndex = 4;
            this.btnWrite.Text = "Write settings";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // btnSyncTime
            // 
            this.btnSyncTime.Enabled = false;
            this.btnSyncTime.Location = new System.Drawing.Point(138, 420);
            this.btnSyncTime.Name = "btnSyncTime";
            this.btnSyncTime.Size = new System.Drawing.Size(120, 23);
            this.btnSyncTime.TabIndex = 5;
            this.btnSyncTime.Text = "Sync time";
            this.btnSyncTime.UseVisualStyleBackColor = true;
            this.btnSyncTime.Click += new System.EventHandler(this.btnSyncTime_Click);
            // 
            // btnUpdateFirmware
            // 
            this.btnUpdateFirmware.Location = new System.Drawing.Point(264, 420);
            this.btnUpdateFirmware.Name = "btnUpdateFirmware";
            this.btnUpdateFirmware.Size = new System.Drawing.Size(120, 23);
            this.btnUpdateFirmware.TabIndex = 6;
            this.btnUpdateFirmware.Text = "Update firmware...";
            this.btnUpdateFirmware.UseVisualStyleBackColor = true;
            this.btnUpdateFirmware.Click += new System.EventHandler(this.btnUpdateFirmware_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus});
            this.statusStrip.Location = new System.Drawing.Point(0, 458);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(560, 22);
            this.statusStrip.TabIndex = 7;
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // dlgOpenHex
            // 
            this.dlgOpenHex.Filter = "HEX files (*.hex)|*.hex";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 480);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.btnUpdateFirmware);
            this.Controls.Add(this.btnSyncTime);
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.grpPresets);
            this.Controls.Add(this.grpSettings);
            this.Controls.Add(this.lblDevInfo);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.cbPort);
            this.Controls.Add(this.lblPortCaption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "Settings";
            this.grpSettings.ResumeLayout(false);
            this.grpSettings.PerformLayout();
            this.grpPresets.ResumeLayout(false);
            this.grpPresets.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudKeyBeepLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudKeyBeepHz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAlarmDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudIdleTimer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudShuffleMode0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudShuffleMode1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPreset0Min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPreset0Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPreset1Min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPreset1Sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPreset2Min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPreset2Sec)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblPortCaption;
        private System.Windows.Forms.ComboBox cbPort;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Label lblDevInfo;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.Button btnSyncTime;
        private System.Windows.Forms.Button btnUpdateFirmware;
        private System.Windows.Forms.GroupBox grpSettings;
        private System.Windows.Forms.GroupBox grpPresets;
        private System.Windows.Forms.Label lblKeyBeepLength;
        private System.Windows.Forms.NumericUpDown nudKeyBeepLength;
        private System.Windows.Forms.Label lblKeyBeepHz;
        private System.Windows.Forms.NumericUpDown nudKeyBeepHz;
        private System.Windows.Forms.Label lblAlarmType;
        private System.Windows.Forms.ComboBox cbAlarmType;
        private System.Windows.Forms.Label lblAlarmDuration;
        private System.Windows.Forms.NumericUpDown nudAlarmDuration;
        private System.Windows.Forms.Label lblIdleTimer;
        private System.Windows.Forms.NumericUpDown nudIdleTimer;
        private System.Windows.Forms.Label lblIdleType;
        private System.Windows.Forms.ComboBox cbIdleType;
        private System.Windows.Forms.Label lblShuffleMode0;
        private System.Windows.Forms.NumericUpDown nudShuffleMode0;
        private System.Windows.Forms.Label lblShuffleMode1;
        private System.Windows.Forms.NumericUpDown nudShuffleMode1;
        private System.Windows.Forms.CheckBox chkZeroSuppress;
        private System.Windows.Forms.CheckBox chkBrighter;
        private System.Windows.Forms.CheckBox chkRestoreLastTimer;
        private System.Windows.Forms.CheckBox chkDisplay100thSecs;
        private System.Windows.Forms.CheckBox chkCrossfade;
        private System.Windows.Forms.CheckBox chkClickSound;
        private System.Windows.Forms.Label lblStartFromNonInput;
        private System.Windows.Forms.ComboBox cbStartFromNonInput;
        private System.Windows.Forms.Label lblPresetStartImmediate;
        private System.Windows.Forms.ComboBox cbPresetStartImmediate;
        private System.Windows.Forms.Label lblPreset0;
        private System.Windows.Forms.NumericUpDown nudPreset0Min;
        private System.Windows.Forms.NumericUpDown nudPreset0Sec;
        private System.Windows.Forms.Label lblPreset1;
        private System.Windows.Forms.NumericUpDown nudPreset1Min;
        private System.Windows.Forms.NumericUpDown nudPreset1Sec;
        private System.Windows.Forms.Label lblPreset2;
        private System.Windows.Forms.NumericUpDown nudPreset2Min;
        private System.Windows.Forms.NumericUpDown nudPreset2Sec;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.OpenFileDialog dlgOpenHex;
    }
}
