using System.Collections.Generic;

/// <summary>
/// The body of every server call; RequestBuilder fills call_params in its initializers.
/// </summary>
public class request
{
    public Dictionary<string, object> call_params = new Dictionary<string, object>();
}
