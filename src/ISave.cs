/// <summary>
/// Round-trips state through a JSONObject and names itself with an identifier string.
/// </summary>
public interface ISave {

	string GetIdentifier();

	JSONObject ToSaveData();

	void FromSaveData(JSONObject json);

}
