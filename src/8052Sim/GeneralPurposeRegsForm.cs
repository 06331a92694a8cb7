/*
 * A tool window that shows and edits the simulated 8052 registers A, B, R0 to R7, DPH, DPL, SP, PC
 * and DPTR as text boxes in base 16, 10 or 2. CaptureState reads each register from Cpu8052 and
 * writes it into its box through MainForm's Reg8ToText or Reg16ToText helpers, in the radix held
 * in numericBase. Each box's TextChanged handler parses the text with MainForm.TextToValue in that
 * same radix, casts the result to the register's width, stores it in Cpu8052, and then calls
 * CaptureState so every box is redrawn. The radio buttons only change numericBase and redraw.
 * Closing the window hides it instead of disposing it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace _8052Sim
{
    public class GeneralPurposeRegsForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Designer-created controls: every reg* box is filled by CaptureState and is wired to its
        /// own TextChanged handler below, and each label only names the box beside it.
        /// </summary>
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox regR0;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox regB;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox regA;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox generalPurposeRegs;
        private System.Windows.Forms.TextBox regR7;
        private System.Windows.Forms.TextBox regR6;
        private System.Windows.Forms.TextBox regR5;
        private System.Windows.Forms.TextBox regR4;
        private System.Windows.Forms.TextBox regR3;
        private System.Windows.Forms.TextBox regR2;
        private System.Windows.Forms.TextBox regR1;
        private System.Windows.Forms.GroupBox displayMode;
        private System.Windows.Forms.RadioButton displayBin;
        private System.Windows.Forms.RadioButton displayDec;
        private System.Windows.Forms.RadioButton displayHex;
        private System.Windows.Forms.TextBox regDpl;
        private System.Windows.Forms.TextBox regDph;
        private System.Windows.Forms.TextBox regDptr;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox regPc;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox regSp;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The radix shared by display and parsing: 16, 10 or 2. It starts at 16 to match
        /// displayHex, which is checked by default in InitializeComponent. Each 8-bit box has a
        /// MaxLength of 8, which fits a byte written in binary, and each 16-bit box has a MaxLength
        /// of 16.
        /// </summary>
        private int numericBase = 16;

        public GeneralPurposeRegsForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Runs after InitializeComponent because the text boxes must exist first. It replaces
            // the designer's placeholder zeros with the CPU's current values.
            CaptureState();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is released here, and only on an explicit dispose, not
            // from a finalizer.
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.generalPurposeRegs = new System.Windows.Forms.GroupBox();
            this.label15 = new System.Windows.Forms.Label();
            this.regSp = new System.Windows.Forms.TextBox();
            this.regPc = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.regDptr = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.regDpl = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.regDph = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.regR7 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.regR6 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.regR5 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.regR4 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.regR3 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.regR2 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.regR1 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.regR0 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.regB = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.regA = new System.Windows.Forms.TextBox();
            this.displayMode = new System.Windows.Forms.GroupBox();
            this.displayBin = new System.Windows.Forms.RadioButton();
            this.displayDec = new System.Windows.Forms.RadioButton();
            this.displayHex = new System.Windows.Forms.RadioButton();
            this.generalPurposeRegs.SuspendLayout();
            this.displayMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // generalPurposeRegs
            // 
            this.generalPurposeRegs.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                             this.label15,
                                                                                             this.regSp,
                                                                                             this.regPc,
                                                                                             this.label14,
                                                                                             this.label13,
                                                                                             this.regDptr,
                                                                                             this.label11,
                                                                                             this.regDpl,
                                                                                             this.label12,
                                                                                             this.regDph,
                                                                                             this.label9,
                                                                                             this.regR7,
                                                                                             this.label10,
                                                                                             this.regR6,
                                                                                             this.label8,
                                                                                             this.regR5,
                                                                                             this.label7,
                                                                                             this.regR4,
                                                                                             this.label6,
                                                                                             this.regR3,
                                                                                             this.label5,
                                                                                             this.regR2,
                                                                                             this.label4,
                                                                                             this.regR1,
                                                                                             this.label3,
                                                                                             this.regR0,
                                                                                             this.label2,
                                                                                             this.regB,
                                                                                             this.label1,
                                                                                             this.regA});
            this.generalPurposeRegs.Location = new System.Drawing.Point(8, 56);
            this.generalPurposeRegs.Name = "generalPurposeRegs";
            this.generalPurposeRegs.Size = new System.Drawing.Size(304, 224);
            this.generalPurposeRegs.TabIndex = 6;
            this.generalPurposeRegs.TabStop = false;
            this.generalPurposeRegs.Text = "General Purpose Registers";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(16, 168);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(32, 24);
            this.label15.TabIndex = 29;
            this.label15.Text = "SP";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // regSp
            // 
            this.regSp.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.regSp.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.regSp.Location = new System.Drawing.Point(56, 168);
            this.regSp.MaxLength = 8;
            this.regSp.Name = "regSp";
            this.regSp.Size = new System.Drawing.Size(64, 20);
            this.regSp.TabIndex = 13;
            this.regSp.Text = "00000000";
            this.regSp.WordWrap = false;
            this.regSp.TextChanged += new System.EventHandler(this.regSp_TextChanged);
            // 
            // regPc
            // 
            this.regPc.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.regPc.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.regPc.Location = new System.Drawing.Point(56, 192);
            this.regPc.MaxLength = 16;
            this.regPc.Name = "regPc";
            this.regPc.Size = new System.Drawing.Size(120, 20);
            this.regPc.TabIndex = 14;
            this.regPc.Text = "0000000000000000";
            this.regPc.WordWrap = false;
            this.regPc.TextChanged += new System.EventHandler(this.regPc_TextChanged);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(16, 192);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(32, 24);
            this.label14.TabIndex = 27;
            this.label14.Text = "PC";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(8, 128);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(40, 24);
            this.label13.TabIndex = 25;
            this.label13.Text = "DPTR";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // regDptr
            // 
            this.regDptr.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.regDptr.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.regDptr.Location = new System.Drawing.Point(56, 128);
            this.regDptr.MaxLength = 16;
            this.regDptr.Name = "regDptr";
            this.regDptr.Size = new System.Drawing.Size(120, 20);
            this.regDptr.TabIndex = 12;
            this.regDptr.Text = "0000000000000000";
            this.regDptr.WordWrap = false;
            this.regDptr.TextChanged += new System.EventHandler(this.regDptr_TextChanged);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(16, 104);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(32, 24);
            this.label11.TabIndex = 23;
            this.label11.Text = "DPL";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // regDpl
            // 
            this.regDpl.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.regDpl.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.regDpl.Location = new System.Drawing.Point(56, 104);
            this.regDpl.MaxLength = 8;
            this.regDpl.Name = "regDpl";
            this.regDpl.Size = new System.Drawing.Size(64, 20);
            this.regDpl.TabIndex = 11;
            this.regDpl.Text = "00000000";
            this.regDpl.WordWrap = false;
            this.regDpl.TextChanged += new System.EventHandler(this.regDpl_TextChanged);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(16, 80);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(32, 24);
            this.label12.TabIndex = 21;
            this.label12.Text = "DPH";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // regDph
            // 
            this.regDph.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.regDph.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.regDph.Location = new System.Drawing.Point(56, 80);
            this.regDph.MaxLength = 8;
            this.regDph.Name = "regDph";
            this.regDph.Size = new System.Drawing.Size(64, 20);
            this.regDph.TabIndex = 10;
            this.regDph.Text = "00000000";
            this.regDph.WordWrap = false;
            this.regDph.TextChanged += new System.EventHandler(this.regDph_TextChanged);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(184, 184);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(32, 24);
            this.label9.TabIndex = 19;
            this.label9.Text = "R7";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // regR7
            // 
            this.regR7.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.regR7.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.regR7.Location = new System.Drawing.Point(224, 184);
            this.regR7.MaxLength = 8;
            this.regR7.Name = "regR7";
            this.regR7.Size = new System.Drawing.Size(64, 20);
            this.regR7.TabIndex = 9;
            this.regR7.Text = "00000000";
            this.regR7.WordWrap = false;
            this.regR7.TextChanged += new System.EventHandler(this.regR7_TextChanged);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(184, 160);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(32, 24);
            this.label10.TabIndex = 17;
            this.label10.Text = "R6";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // regR6
            // 
            this.regR6.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.regR6.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.regR6.Location = new System.Drawing.Point(224, 160);
            this.regR6.MaxLength = 8;
            this.regR6.Name = "regR6";
            this.regR6.Size = new System.Drawing.Size(64, 20);
            this.regR6.TabIndex = 8;
            this.regR6.Text = "00000000";
            this.regR6.WordWrap = false;
            this.regR6.TextChanged += new System.EventHandler(this.regR6_TextChanged);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(184, 136);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(32, 24);
            this.label8.TabIndex = 15;
            this.label8.Text = "R5";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // regR5
            // 
            this.regR5.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.regR5.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.regR5.Location = new System.Drawing.Point(224, 136);
            this.regR5.MaxLength = 8;
            this.regR5.Name = "regR5";
            this.regR5.Size = new System.Drawing.Size(64, 20);
            this.regR5.TabIndex = 7;
            this.regR5.Text = "00000000";
            this.regR5.WordWrap = false;
            this.regR5.TextChanged += new System.EventHandler(this.regR5_TextChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(184, 112);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(32, 24);
            this.label7.TabIndex = 13;
            this.label7.Text = "R4";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // regR4
            // 
            this.regR4.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.regR4.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.regR4.Location = new System.Drawing.Point(224, 112);
            this.regR4.MaxLength = 8;
            this.regR4.Name = "regR4";
            this.regR4.Size = new System.Drawing.Size(64, 20);
            this.regR4.TabIndex = 6;
            this.regR4.Text = "00000000";
            this.regR4.WordWrap = false;
            this.regR4.TextChanged += new System.EventHandler(this.regR4_TextChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(184, 88);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(32, 24);
            this.label6.TabIndex = 11;
            this.label6.Text = "R3";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // regR3
            // 
            this.regR3.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.regR3.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.regR3.Location = new System.Drawing.Point(224, 88);
            this.regR3.MaxLength = 8;
            this.regR3.Name = "regR3";
            this.regR3.Size = new System.Drawing.Size(64, 20);
            this.regR3.TabIndex = 5;
            this.regR3.Text = "00000000";
            this.regR3.WordWrap = false;
            this.regR3.TextChanged += new System.EventHandler(this.regR3_TextChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(184, 64);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(32, 24);
            this.label5.TabIndex = 9;
            this.label5.Text = "R2";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // regR2
            // 
            this.regR2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.regR2.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.regR2.Location = new System.Drawing.Point(224, 64);
            this.regR2.MaxLength = 8;
            this.regR2.Name = "regR2";
            this.regR2.Size = new System.Drawing.Size(64, 20);
            this.regR2.TabIndex = 4;
            this.regR2.Text = "00000000";
            this.regR2.WordWrap = false;
            this.regR2.TextChanged += new System.EventHandler(this.regR2_TextChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(184, 40);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(32, 24);
            this.label4.TabIndex = 7;
            this.label4.Text = "R1";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // regR1
            // 
            this.regR1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.regR1.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.regR1.Location = new System.Drawing.Point(224, 40);
            this.regR1.MaxLength = 8;
            this.regR1.Name = "regR1";
            this.regR1.Size = new System.Drawing.Size(64, 20);
            this.regR1.TabIndex = 3;
            this.regR1.Text = "00000000";
            this.regR1.WordWrap = false;
            this.regR1.TextChanged += new System.EventHandler(this.regR1_TextChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(184, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(32, 24);
            this.label3.TabIndex = 5;
            this.label3.Text = "R0";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // regR0
            // 
            this.regR0.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.regR0.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.regR0.Location = new System.Drawing.Point(224, 16);
            this.regR0.MaxLength = 8;
            this.regR0.Name = "regR0";
            this.regR0.Size = new System.Drawing.Size(64, 20);
            this.regR0.TabIndex = 2;
            this.regR0.Text = "00000000";
            this.regR0.WordWrap = false;
            this.regR0.TextChanged += new System.EventHandler(this.regR0_TextChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 24);
            this.label2.TabIndex = 3;
            this.label2.Text = "B";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // regB
            // 
            this.regB.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.regB.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.regB.Location = new System.Drawing.Point(56, 40);
            this.regB.MaxLength = 8;
            this.regB.Name = "regB";
            this.regB.Size = new System.Drawing.Size(64, 20);
            this.regB.TabIndex = 1;
            this.regB.Text = "00000000";
            this.regB.WordWrap = false;
            this.regB.TextChanged += new System.EventHandler(this.regB_TextChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 24);
            this.label1.TabIndex = 1;
            this.label1.Text = "A";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // regA
            // 
            this.regA.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.regA.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.regA.Location = new System.Drawing.Point(56, 16);
            this.regA.MaxLength = 8;
            this.regA.Name = "regA";
            this.regA.Size = new System.Drawing.Size(64, 20);
            this.regA.TabIndex = 0;
            this.regA.Text = "00000000";
            this.regA.WordWrap = false;
            this.regA.TextChanged += new System.EventHandler(this.regA_TextChanged);
            // 
            // displayMode
            // 
            this.displayMode.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.displayBin,
                                                                                      this.displayDec,
                                                                                      this.displayHex});
            this.displayMode.Location = new System.Drawing.Point(8, 8);
            this.displayMode.Name = "displayMode";
            this.displayMode.Size = new System.Drawing.Size(152, 40);
            this.displayMode.TabIndex = 15;
            this.displayMode.TabStop = false;
            this.displayMode.Text = "Display";
            // 
            // displayBin
            // 
            this.displayBin.Location = new System.Drawing.Point(104, 16);
            this.displayBin.Name = "displayBin";
            this.displayBin.Size = new System.Drawing.Size(40, 16);
            this.displayBin.TabIndex = 2;
            this.displayBin.TabStop = true;
            this.displayBin.Text = "Bin";
            this.displayBin.CheckedChanged += new System.EventHandler(this.displayMode_CheckedChanged);
            // 
            // displayDec
            // 
            this.displayDec.Location = new System.Drawing.Point(56, 16);
            this.displayDec.Name = "displayDec";
            this.displayDec.Size = new System.Drawing.Size(48, 16);
            this.displayDec.TabIndex = 1;
            this.displayDec.TabStop = true;
            this.displayDec.Text = "Dec";
            this.displayDec.CheckedChanged += new System.EventHandler(this.displayMode_CheckedChanged);
            // 
            // displayHex
            // 
            this.displayHex.Checked = true;
            this.displayHex.Location = new System.Drawing.Point(8, 16);
            this.displayHex.Name = "displayHex";
            this.displayHex.Size = new System.Drawing.Size(48, 16);
            this.displayHex.TabIndex = 0;
            this.displayHex.TabStop = true;
            this.displayHex.Text = "Hex";
            this.displayHex.CheckedChanged += new System.EventHandler(this.displayMode_CheckedChanged);
            // 
            // GeneralPurposeRegsForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(322, 290);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.displayMode,
                                                                          this.generalPurposeRegs});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "GeneralPurposeRegsForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "General Purpose Registers";
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.GeneralPurposeRegistersForm_Closing);
            this.generalPurposeRegs.ResumeLayout(false);
            this.displayMode.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Cancelling the close keeps this instance alive so it can be shown again later. The
        /// MainForm menu toggle is flipped, and visibility follows it: a checked toggle becomes
        /// unchecked and the window is hidden.
        /// </summary>
        private void GeneralPurposeRegistersForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // just disable the form, don't destroy it
            e.Cancel = true;
            MainForm.ToggleGeneralPurposeRegs.Checked = !MainForm.ToggleGeneralPurposeRegs.Checked;
            this.Visible = MainForm.ToggleGeneralPurposeRegs.Checked;
        }

        /// <summary>
        /// Redraws every box from Cpu8052 in the current radix, and the two colours are handed to
        /// MainForm's helpers with each value. It is called at construction, after a radix change
        /// and after every edit, and it is public so other code can refresh the window.
        /// </summary>
        public void CaptureState()
        {
            Color white = Color.White;
            Color lightYellow = Color.LightYellow;

            MainForm.Reg8ToText(numericBase, Cpu8052.Acc, regA, lightYellow, white);
            MainForm.Reg8ToText(numericBase, Cpu8052.B, regB, lightYellow, white);
            
            // The banked registers are read by index, 0 to 7, through GetR rather than as separate
            // properties.
            MainForm.Reg8ToText(numericBase, Cpu8052.GetR(0), regR0, lightYellow, white);
            MainForm.Reg8ToText(numericBase, Cpu8052.GetR(1), regR1, lightYellow, white);
            MainForm.Reg8ToText(numericBase, Cpu8052.GetR(2), regR2, lightYellow, white);
            MainForm.Reg8ToText(numericBase, Cpu8052.GetR(3), regR3, lightYellow, white);
            MainForm.Reg8ToText(numericBase, Cpu8052.GetR(4), regR4, lightYellow, white);
            MainForm.Reg8ToText(numericBase, Cpu8052.GetR(5), regR5, lightYellow, white);
            MainForm.Reg8ToText(numericBase, Cpu8052.GetR(6), regR6, lightYellow, white);
            MainForm.Reg8ToText(numericBase, Cpu8052.GetR(7), regR7, lightYellow, white);

            MainForm.Reg8ToText(numericBase, Cpu8052.Dph, regDph, lightYellow, white);
            MainForm.Reg8ToText(numericBase, Cpu8052.Dpl, regDpl, lightYellow, white);
            MainForm.Reg8ToText(numericBase, Cpu8052.Sp, regSp, lightYellow, white);

            // PC and DPTR are 16-bit, so they use the 16-bit helper, and DPTR is shown both as
            // this word and as the DPH and DPL bytes above.
            MainForm.Reg16ToText(numericBase, Cpu8052.Pc, regPc, lightYellow, white);
            MainForm.Reg16ToText(numericBase, Cpu8052.Dptr, regDptr, lightYellow, white);
        }
        
        private void displayMode_CheckedChanged(object sender, System.EventArgs e)
        {
            // Bin selects 2, Dec selects 10, and anything else falls back to 16. CheckedChanged
            // fires on both the button that is unchecked and the one that is checked, so one click
            // can run this twice, but both runs read the same final states and give the same
            // radix.
            numericBase = displayBin.Checked ? 2 : (displayDec.Checked ? 10 : 16);
            CaptureState();
        }

        private void regA_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // The byte cast keeps only the low 8 bits of the parsed value, so in decimal mode
            // "300" is stored as 44 (300 - 256). The redraw then shows the stored value, not what
            // was typed.
            Cpu8052.Acc = (byte)MainForm.TextToValue(numericBase, tb.Text);
            CaptureState();
        }

        private void regB_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            Cpu8052.B = (byte)MainForm.TextToValue(numericBase, tb.Text);
            CaptureState();
        }

        private void regDph_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // DPH and DPL are stored as separate bytes here, and the DPTR box is refreshed by the
            // CaptureState call that follows.
            Cpu8052.Dph = (byte)MainForm.TextToValue(numericBase, tb.Text);
            CaptureState();
        }

        private void regDpl_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            Cpu8052.Dpl = (byte)MainForm.TextToValue(numericBase, tb.Text);
            CaptureState();
        }

        private void regDptr_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // The ushort cast keeps the low 16 bits, in the same way as the byte cast does for the
            // 8-bit registers.
            Cpu8052.Dptr = (ushort)MainForm.TextToValue(numericBase, tb.Text);
            CaptureState();
        }

        private void regSp_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // SP is edited as an 8-bit value, in the same way as A and B.
            Cpu8052.Sp = (byte)MainForm.TextToValue(numericBase, tb.Text);
            CaptureState();
        }

        private void regR0_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // The first argument picks the banked register, from R0 to R7, which matches the GetR
            // index CaptureState uses for this box.
            Cpu8052.SetR(0,(byte)MainForm.TextToValue(numericBase, tb.Text));
            CaptureState();
        }

        private void regR1_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            Cpu8052.SetR(1,(byte)MainForm.TextToValue(numericBase, tb.Text));
            CaptureState();
        }

        private void regR2_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            Cpu8052.SetR(2,(byte)MainForm.TextToValue(numericBase, tb.Text));
            CaptureState();
        }

        private void regR3_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            Cpu8052.SetR(3,(byte)MainForm.TextToValue(numericBase, tb.Text));
            CaptureState();
        }

        private void regR4_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            Cpu8052.SetR(4,(byte)MainForm.TextToValue(numericBase, tb.Text));
            CaptureState();
        }

        private void regR5_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            Cpu8052.SetR(5,(byte)MainForm.TextToValue(numericBase, tb.Text));
            CaptureState();
        }

        private void regR6_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            Cpu8052.SetR(6,(byte)MainForm.TextToValue(numericBase, tb.Text));
            CaptureState();
        }

        private void regR7_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            Cpu8052.SetR(7,(byte)MainForm.TextToValue(numericBase, tb.Text));
            CaptureState();
        }

        private void regPc_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // PC takes the same parse, cast and redraw path as DPTR.
            Cpu8052.Pc = (ushort)MainForm.TextToValue(numericBase, tb.Text);
            CaptureState();
            // After the new PC is stored and redrawn, the source view is moved to that address, so
            // editing this box also moves the view.
            MainForm.SourceViewJumpToPC();
        }
    }
}
