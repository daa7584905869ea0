/// <summary>
/// The kinds shared by the menus: message prompts, game modes and locations.
/// </summary>
public class Enums {

	public enum MessageType {
		Exit,
		Selling,
		OK
	}

	public enum GameMode {
		oneWay,
		twoWay,
		driverSeat
	}

	public enum Location {
		city,
		desert,
		snow,
		rain,
		night
	}
}
