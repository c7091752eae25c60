namespace ZalvaNo
{
	/// <summary>
	/// What a load result is: text, raw bytes, a texture, an asset bundle, or the bundle's main
	/// asset.
	/// </summary>
	public enum WWWEnum
	{
		TEXT,
		RAW,
		TEXTURE,
		ASSETBUNDLE,
		MAIN_ASSET
	}
}
