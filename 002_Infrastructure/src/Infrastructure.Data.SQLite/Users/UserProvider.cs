using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Users;
using MelriVik.Mobile.POS.Core.Domain.Users.SpecialCase;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;
using System;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Users
{
    // STAFF
    // Variable Name	Data Type	    Nullable	Comments                Name    Required	Key
    // ID	            nvarchar(20)	N	        ID                      Y	    Y	        Y
    // NAME	            nvarchar(80)	Y	        NAME                    Y	    Y	        N
    // PHONE	        nvarchar(20)	Y	        PHONE                   Y	    Y	        N
    // ADDRESS1	        nvarchar(40)	Y	        ADDRESS1                Y	    Y	        N
    // ADDRESS2	        nvarchar(40)	Y	        ADDRESS2                Y	    Y	        N
    // COUNTY	        nvarchar(40)	Y	        COUNTY                  Y	    Y	        N
    // CITY	            nvarchar(40)	Y	        CITY                    Y	    Y	        N
    // ZIPCODE	        nvarchar(10)	Y	        ZIPCODE                 Y	    Y	        N
    // STAFFGROUP	    nvarchar(10)	Y	        STAFFGROUP              Y	    Y	        N
    // PERMISSIONGROUP	nvarchar(10)	N	        PERMISSIONGROUP         Y	    Y	        N
    // PASSWORD	        nvarchar(64)	Y	        PASSWORD                Y	    Y	        N
    // CHANGEPASSWORD	bit	            Y   	    CHANGEPASSWORD          Y	    Y	        N   [0=No, 1=Yes]
    // FIRSTNAME	    nvarchar(20)	Y   	    FIRSTNAME               Y	    Y	        N
    // LASTNAME	        nvarchar(20)	Y	        LASTNAME                Y	    Y	        N
    // EMAIL	        nvarchar(60)	Y	        EMAIL                   Y	    Y	        N
    // SECONDEMAIL	    nvarchar(60)	Y	        SECONDEMAIL             Y	    Y	        N
    // BLOCKED	        bit	            N	        Blocked [0=No, 1=Yes]   Y	    Y	        N

    class UserProvider : DataProvider
    {
        private const string TableName = "STAFF";

        /// <summary>
        /// STOREID and BLOCKINGDATE are read here as well as the listed columns. NAME, STOREID,
        /// PASSWORD, FIRSTNAME and LASTNAME are cast directly, so a NULL in any of them throws
        /// InvalidCastException.
        /// </summary>
        private static User UserPopulator(IDataReader dr)
        {
            var user = new User((string)dr["ID"]);
            user.NameOnPOS = (string)dr["NAME"];
            user.StoreId = (string)dr["STOREID"];;
            user.Password = (string)dr["PASSWORD"];
            user.ChangePassword = SqliteHelper.ToBool(dr["CHANGEPASSWORD"]);
            user.FirstName = (string)dr["FIRSTNAME"];
            user.LastName = (string)dr["LASTNAME"];
            user.Blocked = SqliteHelper.ToBool(dr["BLOCKED"]);
            // DBNull.ToString() is an empty string, so both NULL and empty BLOCKINGDATE leave
            // BlockingDate null. Any other text is parsed by Convert.ToDateTime with the current
            // culture and throws FormatException if it cannot be read.
            if (string.IsNullOrEmpty(dr["BLOCKINGDATE"].ToString())) {
                user.BlockingDate = null;
            }
            else {
                user.BlockingDate = Convert.ToDateTime(dr["BLOCKINGDATE"].ToString());
            }
            return user;
        }

        public User Get(Connection connection, string userId)
        {
            using (var cmd = connection.CreateCommand("select * from STAFF where ID=@Id"))
            {
                cmd.Parameters.Add(new SqliteParameter("@Id", DbType.String) { Value = userId });
                var list = GetList(connection, cmd, UserPopulator);
                // A missing user yields an UnknownUser, never null, so callers test the type
                // instead of checking for null.
                return list.Count > 0 ? list[0] : new UnknownUser("Unknown");
            }

        }
        public User LoginUser(Connection connection, string userId, string password)
        {

            using (var cmd = connection.CreateCommand("select * from STAFF where ID=@Id and PASSWORD=@Password"))
            {
                // ID and password are trimmed before matching, so surrounding spaces typed at
                // login are ignored. A null argument throws on Trim before the query runs.
                cmd.Parameters.Add(new SqliteParameter("@Id", DbType.String) { Value = userId.Trim() });
                cmd.Parameters.Add(new SqliteParameter("@Password", DbType.String) { Value = password.Trim() });
                var list = GetList(connection, cmd, UserPopulator);
                return list.Count > 0 ? list[0] : new UnknownUser("Unknown");
            }
        }
    }

    public class UserRepository : IUserRepository
    {
        /// <summary>
        /// Get Users
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public User GetUser(string userId)
        {
            // Every failure, including opening the connection, reaches the caller as
            // POSSQLException with the original kept as the inner exception.
            try
            {
                using (var conn = new Connection())
                {
                    var userProv = new UserProvider();

                    return userProv.Get(conn, userId);
                }
            }
            catch (System.Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetUserError, ex);
            }
        }

        /// <summary>
        /// Login User
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public User LoginUser(string userId, string password)
        {
            try
            {
                using (var conn = new Connection())
                {
                    var userProv = new UserProvider();
                    var user = userProv.LoginUser(conn, userId, password);

                    // The provider reports a failed match by returning UnknownUser. This turns
                    // that result into the domain login exception.
                    if (user is UnknownUser)
                    {
                        throw new Domain.Users.Exceptions.InvalidUsernamePasswordException();
                    }
                    return user;
                }
            }
            catch (Domain.Users.Exceptions.InvalidUsernamePasswordException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.LoginUserError, ex);
            }

        }
    }
}
