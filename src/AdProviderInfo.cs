/// <summary>
/// Describes one ad provider by id, name and privacy policy URL; ToString writes it as id|name|url,
/// the line format that Parse reads back from newline-separated text.
/// </summary>
public class AdProviderInfo
{
	public readonly string Id;
	public readonly string Name;
	public readonly string PrivacyPolicyUrl;

	public AdProviderInfo( string id, string name, string privacyPolicyUrl )
	{
		this.Id = id;
		this.Name = name;
		this.PrivacyPolicyUrl = privacyPolicyUrl;
	}

	public static AdProviderInfo[] Parse( string info )
	{
		if( string.IsNullOrEmpty( info ) )
			return new AdProviderInfo[0];

		var lines = info.Split( '\n' );
		var result = new System.Collections.Generic.List<AdProviderInfo>( lines.Length );
		foreach( var line in lines )
			if( line.Length > 0 )
			{
				var parts = line.Split( '|' );
				// Lines with fewer than three fields are dropped, and fields after the third are
				// ignored, so "a|b|c|d" yields a URL of "c".
				if( parts.Length >= 3 )
					result.Add( new AdProviderInfo( parts[0], parts[1], parts[2] ) );
			}
		return result.ToArray();
	}

	public override string ToString()
	{
		return this.Id + '|' + this.Name + '|' + this.PrivacyPolicyUrl;
	}
}
