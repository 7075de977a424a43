namespace RalnoBex
{
	/// <summary>
	/// 値を1つ持つイベント引数
	/// </summary>
	/// <typeparam name="T">値の型</typeparam>
	public class EventArgs<T> : System.EventArgs
	{
		/// <summary>
		/// イベントの値
		/// </summary>
		public T Value { get; private set; }

		/// <summary>
		/// インスタンスを初期化する
		/// </summary>
		/// <param name="value">イベントの値</param>
		public EventArgs(T value)
		{
			// Value is set only here; the private setter keeps it fixed afterwards.
			Value = value;
		}
	}
}
