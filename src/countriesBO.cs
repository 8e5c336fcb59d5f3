/*
 * Plain data for a country: an id, a name and a won count. It has a public parameterless
 * constructor and public read and write properties, which is the shape XmlSerializer can fill.
 */
using System.Xml.Serialization;



public class countriesBO  {

    private int _id;
    private string _name;
    private long _woncount;

    public countriesBO()
    {

    }

    public int id
    {
        get
        {
            return _id;
        }

        set
        {
            _id = value;
        }
    }

    public string name
    {
        get
        {
            return _name;
        }

        set
        {
            _name = value;
        }
    }

    public long woncount
    {
        get
        {
            return _woncount;
        }

        set
        {
            _woncount = value;
        }
    }
}
