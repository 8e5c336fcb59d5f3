/*
 * Plain data classes whose property names match JSON keys, so a deserializer that maps by property
 * name can fill them. FBRootObject holds the user's id and first name, a friends list with a
 * next-page link and a total count, and an invitable list paged by cursors. Data2, Picture2 and
 * Datum2 repeat the picture shape for the invitable list, and Datum2 has no installed flag.
 */
using System.Collections.Generic;

public class Data
{
    public int height { get; set; }
    public bool is_silhouette { get; set; }
    public string url { get; set; }
    public int width { get; set; }
}

public class Picture
{
    public Data data { get; set; }
}

public class Datum
{
    public string first_name { get; set; }
    public string id { get; set; }
    /// <summary>
    /// Present only on friends entries; the invitable entries in Datum2 have no such field.
    /// </summary>
    public bool installed { get; set; }
    public Picture picture { get; set; }
}

public class Paging
{
    /// <summary>
    /// Friends are paged by a single next link, while invitable friends use the before and after
    /// cursors below.
    /// </summary>
    public string next { get; set; }
}

public class Summary
{
    public int total_count { get; set; }
}

public class Friends
{
    public List<Datum> data { get; set; }
    public Paging paging { get; set; }
    public Summary summary { get; set; }
}

public class Data2
{
    public int height { get; set; }
    public bool is_silhouette { get; set; }
    public string url { get; set; }
    public int width { get; set; }
}

public class Picture2
{
    public Data2 data { get; set; }
}

public class Datum2
{
    public string first_name { get; set; }
    public string id { get; set; }
    public Picture2 picture { get; set; }
}

public class Cursors
{
    public string before { get; set; }
    public string after { get; set; }
}

public class Paging2
{
    public Cursors cursors { get; set; }
}

public class InvitableFriends
{
    public List<Datum2> data { get; set; }
    public Paging2 paging { get; set; }
}

public class FBRootObject
{
    public string id { get; set; }
    public string first_name { get; set; }
    public Friends friends { get; set; }
    public InvitableFriends invitable_friends { get; set; }
}
