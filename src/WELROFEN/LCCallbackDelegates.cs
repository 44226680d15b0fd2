/*
 * Callback signatures: a completion reporting success, an action handed such a callback, a
 * no-argument action, a predicate over T.
 */
namespace WELROFEN
{
	/// <summary>
	/// WELROFEN Callback delegates.
	/// </summary>
	public delegate void LCCallbackOnFinish ( bool isSuccess );

	public delegate void LCCallbackVoidFromFinish ( LCCallbackOnFinish onFinish );

	public delegate void LCCallbackVoidFromVoid ( );

	public delegate bool LCCallbackBoolFromT<T> ( T value );
}
