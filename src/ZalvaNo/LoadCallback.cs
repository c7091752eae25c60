namespace ZalvaNo
{
	/// <summary>
	/// Called when a load finishes: ret is the loaded result (null on failure), param is the
	/// value the request carried.
	/// </summary>
	public delegate void LoadCallback(object ret, object param);
}
