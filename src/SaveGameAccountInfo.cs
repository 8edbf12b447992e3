/*
 * Holds the account fields in one private struct, exposes them through properties that read and
 * write it, and turns the struct to and from JSON with JsonUtility.
 */
using UnityEngine;

public class SaveGameAccountInfo : SaveGameBase<SaveGameAccountInfo>
{
	//	keys, UserName, PassWord, 
	private Data m_data;
    /// <summary>
    /// Setters assign straight into the m_data field, so changes persist; copying the struct to a
    /// local first would change only the copy.
    /// </summary>
    public string DisplayName { get { return m_data.DisplayName; } set { m_data.DisplayName = value; } }
	public string UserID { get { return m_data.UserID; } set { m_data.UserID = value; } }
    public string UserName { get { return m_data.UserName; } set { m_data.UserName = value; } }
	public string PassWord { get { return m_data.PassWord; } set { m_data.PassWord = value; } }
	public string Email { get { return m_data.Email; } set { m_data.Email = value; } }

	public SaveGameAccountInfo ()
	{
		// Every field starts as null until it is set or loaded by FromString.
		m_data = new Data ();
	}

	public override string ToString ()
	{
		return JsonUtility.ToJson (m_data);
	}

	public override void FromString (string _data)
	{
		m_data = JsonUtility.FromJson<Data> (_data);
	}

	public override string EncodeKey {
		get { return "SaveGameAccountInfo"; }
	}

    //	have to be serilizable struct which have public params
    private struct Data
    {
        public string DisplayName;
        public string UserID;
        public string UserName;
        public string PassWord;
        public string Email;
    }
}
