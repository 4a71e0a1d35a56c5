/*
 * Holds a prize read from the server's JSON. decode fills the fields in order and returns null as
 * soon as id or punti is not a number or any link or path is empty.
 */
using Boomlagoon.JSON;
public class Premio {

	public double id;
	public string link;
    public string link_iphone;
    public string link_android;
    public string link_windows;
	
	public string path;
	public double punti;

	public static Premio decode(JSONObject json)
	{
		Premio p = new Premio();		
		p.id = json.GetNumber ("id");
		// NaN is treated here as a missing or non-numeric value.
		if (double.IsNaN(p.id)) {
			return null;
		}
		
		// Backslashes are removed from every link, so a\/b becomes a/b. A link made only of
		// backslashes therefore also fails the empty check.
		p.link = json.GetString ("link").Replace ("\\", string.Empty);
		if (p.link == string.Empty) {
			return null;
		}

        p.link_iphone = json.GetString("link_iphone").Replace("\\", string.Empty);
        if (p.link_iphone == string.Empty)
        {
            return null;
        }

        p.link_android = json.GetString("link_android").Replace("\\", string.Empty);
        if (p.link_android == string.Empty)
        {
            return null;
        }
        p.link_windows = json.GetString("link_windows").Replace("\\", string.Empty);
        if (p.link_windows == string.Empty)
        {
            return null;
        }

		// The path is kept as received, without stripping backslashes.
		p.path = json.GetString ("path");
		if (p.path == string.Empty) {
			return null;
		}
		
		p.punti = json.GetNumber ("punti");
		if (double.IsNaN(p.punti))
		{
			return null;
		}
		return p;
	}
}
