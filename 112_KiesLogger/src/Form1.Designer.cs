namespace KiesLogger
{
    partial class Form1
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
            this.btnStart = new System.Windows.Forms.Button();
            this.btnEnd = new System.Windows.Forms.Button();
            this.lbState = new System.Windows.Forms.Label();
            this.btnScreenShot = new System.Windows.Forms.Button();
            this.lbScreenShotMessage = new System.Windows.Forms.Label();
            this.lbVer = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.BtnUsingModelDB = new System.Windows.Forms.Button();
            this.lbusingModelDB = new System.Windows.Forms.Label();
            this.lbLetmeknowRight = new System.Windows.Forms.Label();
            this.lbDeleteMSDB = new System.Windows.Forms.Label();
            this.btnCheckRight = new System.Windows.Forms.Button();
            this.btnDeleteMSDB = new System.Windows.Forms.Button();
            this.lbDeleteRegitstyKeys = new System.Windows.Forms.Label();
            this.btnDeleteRegitstyKeys = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(209, 214);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(136, 38);
            this.btnStart.TabIndex = 0;
            this.btnStart.Text = "시작 버튼";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnEnd
            // 
            this.btnEnd.Location = new System.Drawing.Point(351, 214);
            this.btnEnd.Name = "btnEnd";
            this.btnEnd.Size = new System.Drawing.Size(135, 38);
            this.btnEnd.TabIndex = 0;
            this.btnEnd.Text = "종료 버튼";
            this.btnEnd.UseVisualStyleBackColor = true;
            this.btnEnd.Click += new System.EventHandler(this.btnEnd_Click);
            // 
            // lbState
            // 
            this.lbState.AutoSize = true;
            this.lbState.Location = new System.Drawing.Point(43, 165);
            this.lbState.Name = "lbState";
            this.lbState.Size = new System.Drawing.Size(109, 12);
            this.lbState.TabIndex = 1;
            this.lbState.Text = "로그수집 버튼 설명";
            // 
            // btnScreenShot
            // 
            this.btnScreenShot.Location = new System.Drawing.Point(351, 102);
            this.btnScreenShot.Name = "btnScreenShot";
            this.btnScreenShot.Size = new System.Drawing.Size(135, 38);
            this.btnScreenShot.TabIndex = 0;
            this.btnScreenShot.Text = "화면 캡쳐버튼 ";
            this.btnScreenShot.UseVisualStyleBackColor = true;
            this.btnScreenShot.Click += new System.EventHandler(this.btnScreenShot_Click);
            // 
            // lbScreenShotMessage
            // 
            this.lbScreenShotMessage.AutoSize = true;
            this.lbScreenShotMessage.Location = new System.Drawing.Point(43, 66);
            this.lbScreenShotMessage.Name = "lbScreenShotMessage";
            this.lbScreenShotMessage.Size = new System.Drawing.Size(126, 12);
            this.lbScreenShotMessage.TabIndex = 3;
            this.lbScreenShotMessage.Text = "ScreenShot 버튼 설명";
            // 
            // lbVer
            // 
            this.lbVer.AutoSize = true;
            this.lbVer.Location = new System.Drawing.Point(283, 344);
            this.lbVer.Name = "lbVer";
            this.lbVer.Size = new System.Drawing.Size(34, 12);
            this.lbVer.TabIndex = 4;
            this.lbVer.Text = "ver : ";
            this.lbVer.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(535, 316);
            this.tabControl1.TabIndex = 5;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.lbScreenShotMessage);
            this.tabPage1.Controls.Add(this.btnStart);
            this.tabPage1.Controls.Add(this.btnEnd);
            this.tabPage1.Controls.Add(this.btnScreenShot);
            this.tabPage1.Controls.Add(this.lbState);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(527, 290);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "KiesLogger";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.btnDeleteRegitstyKeys);
            this.tabPage2.Controls.Add(this.lbDeleteRegitstyKeys);
            this.tabPage2.Controls.Add(this.BtnUsingModelDB);
            this.tabPage2.Controls.Add(this.lbusingModelDB);
            this.tabPage2.Controls.Add(this.lbLetmeknowRight);
            this.tabPage2.Controls.Add(this.lbDeleteMSDB);
            this.tabPage2.Controls.Add(this.btnCheckRight);
            this.tabPage2.Controls.Add(this.btnDeleteMSDB);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(527, 290);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Other";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // BtnUsingModelDB
            // 
            this.BtnUsingModelDB.Location = new System.Drawing.Point(357, 163);
            this.BtnUsingModelDB.Name = "BtnUsingModelDB";
            this.BtnUsingModelDB.Size = new System.Drawing.Size(136, 35);
            this.BtnUsingModelDB.TabIndex = 4;
            this.BtnUsingModelDB.Text = "모델DB쓰는중?";
            this.BtnUsingModelDB.UseVisualStyleBackColor = true;
            this.BtnUsingModelDB.Click += new System.EventHandler(this.BtnUsingModelDB_Click);
            // 
            // lbusingModelDB
            // 
            this.lbusingModelDB.AutoSize = true;
            this.lbusingModelDB.Location = new System.Drawing.Point(28, 174);
            this.lbusingModelDB.Name = "lbusingModelDB";
            this.lbusingModelDB.Size = new System.Drawing.Size(97, 12);
            this.lbusingModelDB.TabIndex = 3;
            this.lbusingModelDB.Text = "lbusingModelDB";
            // 
            // lbLetmeknowRight
            // 
            this.lbLetmeknowRight.AutoSize = true;
            this.lbLetmeknowRight.Location = new System.Drawing.Point(28, 108);
            this.lbLetmeknowRight.Name = "lbLetmeknowRight";
            this.lbLetmeknowRight.Size = new System.Drawing.Size(108, 12);
            this.lbLetmeknowRight.TabIndex = 3;
            this.lbLetmeknowRight.Text = "lbLetmeknowRight";
            // 
            // lbDeleteMSDB
            // 
            this.lbDeleteMSDB.AutoSize = true;
            this.lbDeleteMSDB.Location = new System.Drawing.Point(28, 42);
            this.lbDeleteMSDB.Name = "lbDeleteMSDB";
            this.lbDeleteMSDB.Size = new System.Drawing.Size(85, 12);
            this.lbDeleteMSDB.TabIndex = 2;
            this.lbDeleteMSDB.Text = "lbDeleteMSDB";
            // 
            // btnCheckRight
            // 
            this.btnCheckRight.Location = new System.Drawing.Point(357, 96);
            this.btnCheckRight.Name = "btnCheckRight";
            this.btnCheckRight.Size = new System.Drawing.Size(136, 37);
            this.btnCheckRight.TabIndex = 1;
            this.btnCheckRight.Text = "Kies & TrayAgent 권한알기";
            this.btnCheckRight.UseVisualStyleBackColor = true;
            this.btnCheckRight.Click += new System.EventHandler(this.btnCheckRight_Click);
            // 
            // btnDeleteMSDB
            // 
            this.btnDeleteMSDB.Location = new System.Drawing.Point(357, 29);
            this.btnDeleteMSDB.Name = "btnDeleteMSDB";
            this.btnDeleteMSDB.Size = new System.Drawing.Size(136, 38);
            this.btnDeleteMSDB.TabIndex = 0;
            this.btnDeleteMSDB.Text = "msdb지우기";
            this.btnDeleteMSDB.UseVisualStyleBackColor = true;
            this.btnDeleteMSDB.Click += new System.EventHandler(this.btnDeleteMSDB_Click);
            // 
            // lbDeleteRegitstyKeys
            // 
            this.lbDeleteRegitstyKeys.AutoSize = true;
            this.lbDeleteRegitstyKeys.Location = new System.Drawing.Point(28, 233);
            this.lbDeleteRegitstyKeys.Name = "lbDeleteRegitstyKeys";
            this.lbDeleteRegitstyKeys.Size = new System.Drawing.Size(117, 12);
            this.lbDeleteRegitstyKeys.TabIndex = 3;
            this.lbDeleteRegitstyKeys.Text = "레지스트리설정 제거";
            // 
            // btnDeleteRegitstyKeys
            // 
            this.btnDeleteRegitstyKeys.Location = new System.Drawing.Point(357, 222);
            this.btnDeleteRegitstyKeys.Name = "btnDeleteRegitstyKeys";
            this.btnDeleteRegitstyKeys.Size = new System.Drawing.Size(136, 35);
            this.btnDeleteRegitstyKeys.TabIndex = 4;
            this.btnDeleteRegitstyKeys.Text = "레지스트리설정 제거";
            this.btnDeleteRegitstyKeys.UseVisualStyleBackColor = true;
            this.btnDeleteRegitstyKeys.Click += new System.EventHandler(this.btnDeleteRegitstyKeys_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(567, 374);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lbVer);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.Text = "KiesLogger";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnEnd;
        private System.Windows.Forms.Label lbState;
        private System.Windows.Forms.Button btnScreenShot;
        private System.Windows.Forms.Label lbScreenShotMessage;
        private System.Windows.Forms.Label lbVer;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button btnCheckRight;
        private System.Windows.Forms.Button btnDeleteMSDB;
        private System.Windows.Forms.Label lbDeleteMSDB;
        private System.Windows.Forms.Label lbLetmeknowRight;
        private System.Windows.Forms.Button BtnUsingModelDB;
        private System.Windows.Forms.Label lbusingModelDB;
        private System.Windows.Forms.Button btnDeleteRegitstyKeys;
        private System.Windows.Forms.Label lbDeleteRegitstyKeys;
    }
}
