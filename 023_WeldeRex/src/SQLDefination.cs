namespace WeldeRex
{
    /// <summary>
    /// The comment table of a family library (Commentary: Id, FamilyId, UserId, UserName, Text,
    /// Time): its column names and the statements DbCommentary fills in with string.Format.
    /// </summary>
    public static class SQLDefination
    {
        public const string Id = "Id";
        public const string FamilyId1 = "FamilyId";
        public const string User = "UserId";
        public const string Text = "Text";
        public const string Time = "Time";
        /// <summary>{0}: the comment's id.</summary>
        public const string SelectCommentary = "SELECT * FROM Commentary WHERE Id = {0}";
        /// <summary>{0}: the family's Guid.</summary>
        public const string SelectCommentaryByFamily = "SELECT * FROM Commentary WHERE FamilyId = '{0}'";
        /// <summary>{0} family Guid, {1} user id, {2} user name, {3} text, {4} time.</summary>
        public const string InsertProjectCommentary = "INSERT INTO Commentary (FamilyId, UserId, UserName, Text, Time) VALUES('{0}', {1}, '{2}', '{3}', '{4}')";
        /// <summary>{0}: the comment's id.</summary>
        public const string DeleteCommentary = "DELETE FROM Commentary WHERE Id = {0}";
    }
}
