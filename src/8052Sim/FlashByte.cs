/*
 * Holds one cell of simulated code memory: a byte that can be burned once, together with the
 * listing file and line that produced it. Flash creates one cell per address and reads them back
 * through the properties.
 */
#region Using directives

using System.Diagnostics;

#endregion

namespace _8052Sim
{
	public class FlashByte
	{
        #region Fields

        private bool isBurned;
        private byte val;
        private string sourceFile;
        private int sourceFileLineNumber;

        #endregion

        #region Methods

        #region Constructors

		//! Empty constructor for the FlashByte class
		public FlashByte()
		{
			isBurned = false;
		}

        #endregion

        #region Public
        
        /// <summary>
        /// Records the value and its origin. The assertion rejects a second burn in debug builds,
        /// while release builds overwrite the cell.
        /// </summary>
        public void Burn(byte v, string _sourceFile, int _sourceFileLineNumber)
        {
            System.Diagnostics.Debug.Assert(!isBurned);
            isBurned = true;
            val = v;
			sourceFile = _sourceFile;
			sourceFileLineNumber = _sourceFileLineNumber;
        }
        
        /// <summary>
        /// Reads 0 until the cell is burned.
        /// </summary>
        public byte Value
        {
			get
			{
				return val;
			}
        }
        
        public string SourceFile
        {
			get
			{
				return sourceFile;
			}
        }
        
        public int SourceFileLineNumber
        {
			get
			{
				return sourceFileLineNumber;
			}
        }
        
        public bool IsBurned
        {
            get
            {
                return isBurned;
            }
        }

        #endregion

        #endregion
	}
}
