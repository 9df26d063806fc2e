[System.Flags]
	public enum tk2dTileFlags {
		None = 0,
		/// <summary>
		/// 0x1000000 is 1&lt;&lt;24, so the flags use bits 24 to 26 and leave the low 24 bits free.
		/// </summary>
		FlipX = 0x1000000,
		FlipY = 0x2000000,
		Rot90 = 0x4000000, // applies second
	}
