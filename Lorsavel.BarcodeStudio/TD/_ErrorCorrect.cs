namespace Lorsavel.BarcodeStudio.TD
{
	//**********************************************************************/
	// PDF417 の誤り訂正係数
	//**********************************************************************/
	internal class _ErrorCorrect
	{
		/// <summary>
		/// For each level 0 to 8, the k = 2^(level+1) low-order coefficients, constant term first,
		/// of g(x) = (x - 3)(x - 3^2)...(x - 3^k) over GF(929); the leading 1 is left out.
		/// </summary>
		internal readonly int[][] PDF417_ERR_CORR_COEF = new int[9][];

		private _ErrorCorrect()
		{
			for (int level = 0; level < PDF417_ERR_CORR_COEF.Length; level++)
			{
				int k = 2 << level;
				// g holds the coefficients constant term first, with the leading one at g[degree].
				int[] g = new int[k + 1];
				g[0] = 1;
				int root = 1;
				for (int degree = 0; degree < k; degree++)
				{
					root = root * 3 % 929;
					for (int i = degree + 1; i > 0; i--)
					{
						g[i] = (g[i - 1] + 929 - root * g[i] % 929) % 929;
					}
					g[0] = (929 - root * g[0] % 929) % 929;
				}
				PDF417_ERR_CORR_COEF[level] = new int[k];
				System.Array.Copy(g, PDF417_ERR_CORR_COEF[level], k);
			}
		}

		private static _ErrorCorrect _ErrorCorrectInstance = new _ErrorCorrect();
		internal static _ErrorCorrect Get_ErrorCorrectInstance()
		{
			return _ErrorCorrectInstance;
		}
	}
}
