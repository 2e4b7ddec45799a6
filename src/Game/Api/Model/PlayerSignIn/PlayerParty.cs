/*
 * A party row that sorts by serial_number through IComparable.
 */
using System;

namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerParty : IComparable<PlayerParty>
	{

		public int serial_number;
		public object created_at;
		public int id;
		
		public PlayerParty ()
		{
		}

		/// <summary>
		/// A lower serial_number sorts first. The catch turns any exception, such as one from a
		/// null obj, into a plain Exception that carries only the message.
		/// </summary>
		public int CompareTo (PlayerParty obj)
		{
			try {
				if (this.serial_number > obj.serial_number) {
					return 1;
				}

				if (this.serial_number == obj.serial_number) {
					return 0;
				}

				return -1;
			} catch (Exception ex) {
				throw new Exception (ex.Message);
			}
		}
	}
}
