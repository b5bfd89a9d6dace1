namespace Lorsavel.BarcodeStudio.Control
{
	/// <summary>
	/// JAN の列挙型
	/// </summary>
	public enum JAN
	{
		JAN8,
		JAN13,
	}


	/// <summary>
	/// BarcodeStudioControl のサイズモード を列挙する列挙体です。
	/// </summary>
	public enum BSCSizeMode
	{
		Normal,
		AutoSize,
	}
	/// <summary>
	/// ITFの列挙型
	/// </summary>
	public enum ITF
	{
		/// <summary>
		/// ITF6
		/// </summary>
		ITF6,
		/// <summary>
		/// ITF14
		/// </summary>
		ITF14,
		/// <summary>
		/// ITF16
		/// </summary>
		ITF16,
	}
}
