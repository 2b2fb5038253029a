namespace ARSWrapper
{
	public partial class ArsClient
	{
		/// <summary>
		/// Frees the native session block when the client is collected without a call to __dtor.
		/// </summary>
		unsafe ~ArsClient()
		{
			Module.Destroy(Cars, 1u);
		}
	}
}
