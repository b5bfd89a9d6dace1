/*
 * Holds how Reed-Solomon codewords split into two groups of blocks, each giving a block count,
 * total codewords per block and data codewords per block, all set at once by the constructor.
 */
namespace Lorsavel.BarcodeStudio.TD
{
    /// <summary>
    /// Reed-Solomonブロック分割情報
    /// </summary>
    struct RSBLOCKDEVIDE
    {
        ///<summary>Block Num1</summary> 
        public uint dwNumOfBlock1;

        ///<summary>CodeWordNum1</summary> 
        public uint dwNumOfAllCode1;

        ///<summary>Data Num in Block1</summary> 
        public uint dwBlockDataSize1;

        ///<summary>Block Num2</summary> 
        public uint dwNumOfBlock2;

        ///<summary>CodeWordNum2</summary> 
        public uint dwNumOfAllCode2;

        ///<summary>Data Num in Block2</summary> 
        public uint dwBlockDataSize2;


        /// <summary>
        /// Arguments follow field order, group one then group two; values are stored unchecked.
        /// </summary>
        internal RSBLOCKDEVIDE(uint dwNumOfBlock1, uint dwNumOfAllCode1, uint dwBlockDataSize1,
            uint dwNumOfBlock2, uint dwNumOfAllCode2, uint dwBlockDataSize2)
        {
            this.dwNumOfBlock1 = dwNumOfBlock1;
            this.dwNumOfAllCode1 = dwNumOfAllCode1;
            this.dwBlockDataSize1 = dwBlockDataSize1;
            this.dwNumOfBlock2 = dwNumOfBlock2;
            this.dwNumOfAllCode2 = dwNumOfAllCode2;
            this.dwBlockDataSize2 = dwBlockDataSize2;
        }
    }
}
