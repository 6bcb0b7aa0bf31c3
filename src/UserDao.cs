/*
 * Keeps the auto-login user's id and token in the local table BoxTableNames.UserMetas and caches
 * that row in AutoUserMeta. InsertUserMeta and CleanUserMeta both start from GetAutoUser.
 */
using iBoxDB.LocalServer;
using System.Linq;

public class UserDao : Manager<UserDao>
{
    private UserMeta AutoUserMeta;

    public UserDao()
    {
    }

    public UserMeta GetAutoUser()
    {
        // Reuses the cache only when it holds a stored row. Otherwise it scans the table and keeps
        // the last row enumerated; an empty table leaves the cache unchanged.
        if (AutoUserMeta != null && AutoUserMeta.ID != -10086) { return AutoUserMeta; }
        foreach (UserMeta meta in Dao.Instance.Box.Select<UserMeta>("from "+BoxTableNames.UserMetas)) {
            this.AutoUserMeta = meta;
        }

        return AutoUserMeta;
    }
    public void InsertUserMeta(string uid,string token)
    {
        UserMeta userMeta = this.GetAutoUser();
        if (userMeta == null) {userMeta = new UserMeta();}
        userMeta.UserID = uid;
        userMeta.UserToken = token;
        // A row still holding the constructor's ID gets a new id and is inserted; any other row is
        // updated.
        if (userMeta.ID != -10086)
        {
            Dao.Instance.Box.Update<UserMeta>(BoxTableNames.UserMetas, new UserMeta[] { userMeta });
        }
        else
        {
            userMeta.ID = Dao.Instance.Box.Id(1, 1, false);
            Dao.Instance.Box.Insert<UserMeta>(BoxTableNames.UserMetas, new UserMeta[] { userMeta });
        }
    }
    public void CleanUserMeta()
    {
        var mitem = this.GetAutoUser();
        if (mitem != null)
        {
            Dao.Instance.Box.Delete(BoxTableNames.UserMetas,new object[]{mitem.ID});
        }
        AutoUserMeta = null;
    }

	public void CancelLoginByThird()
	{
		
	}

}
