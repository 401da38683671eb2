/*
 * Keeps the options as one semicolon-separated line in options.txt under g.path: music and sound
 * volumes, the sight offset's x and y, TextOTO, four Messages values and KiiPass, written and read
 * in that order, with floats in invariant culture so the decimal point survives any locale.
 */
using System.Globalization;
using System.IO;

public class sFile {
	static string FileName() {
		return g.path+"options.txt";
	}

	public static bool LoadOptions() {
		if(!File.Exists(FileName())) return false;
		string[] v=File.ReadAllText(FileName()).Split(';');
		Sound.vMusicOpt=float.Parse(v[0], CultureInfo.InvariantCulture);
		Sound.vSoundsOpt=float.Parse(v[1], CultureInfo.InvariantCulture);
		p.SightOffset.x=float.Parse(v[2], CultureInfo.InvariantCulture);
		p.SightOffset.y=float.Parse(v[3], CultureInfo.InvariantCulture);
		p.TextOTO=int.Parse(v[4]);
		for(int i=0; i<4; i++) p.Messages[i]=int.Parse(v[5+i]);
		// A file with only nine fields loads fine and leaves KiiPass as it was.
		if(v.Length>9) p.KiiPass=v[9];
		return true;
	}

	public static void SaveOptions() {
		string s_=string.Join(";", Sound.vMusicOpt.ToString(CultureInfo.InvariantCulture), Sound.vSoundsOpt.ToString(CultureInfo.InvariantCulture),
			p.SightOffset.x.ToString(CultureInfo.InvariantCulture), p.SightOffset.y.ToString(CultureInfo.InvariantCulture), p.TextOTO);
		for(int i=0; i<4; i++) s_+=";"+p.Messages[i];
		s_+=";"+p.KiiPass;
		File.WriteAllText(FileName(), s_);
	}
}
