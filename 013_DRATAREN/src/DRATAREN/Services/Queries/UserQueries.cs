/*
 * Builds SQL text for a per-user event table and for feedback rows. One query creates the event
 * table if it is missing, another upserts a user's row, and the feedback insert takes its values
 * through named parameters. The create query keys the table on UserID alone, so the upsert's match
 * on UserID keeps one row per user and counts repeated events. The table name is spliced into both
 * event statements as given, so the same dbtable value must reach both builders, and the create
 * query has to run before the first upsert so the MERGE target exists.
 */
using System;
using System.Collections.Generic;

namespace DRATAREN.Services.Queries
{
    public static class UserQueries
    {
        /// <summary>
        /// Returns a statement that looks in sys.objects for a user table (type U) named dbtable in
        /// dbo and creates it only when none is found; an existing table is left as it is, columns
        /// included. The table holds UserID, EventDate, EventClass, EventCount and fifty optional
        /// 100-character text columns, Param01 to Param50.
        /// </summary>
        public static string GetCreateOrUpdateVersionTableQuery(string dbtable)
        {
            // The clustered primary key PK_<dbtable> on UserID allows at most one row per user.
            return " IF NOT EXISTS (" +
                        "     SELECT * FROM sys.objects" +
                        "     WHERE object_id = OBJECT_ID(N'[dbo].[" + dbtable + "]') AND type in (N'U')" +
                        " )" +
                        "     CREATE TABLE [dbo].[" + dbtable + "] " +
                        "        ( " +
                        "\t[UserID] [uniqueidentifier] NOT NULL, " +
                        "      [EventDate] [datetime] NOT NULL, " +
                        "      [EventClass] [nchar](20) NULL, " +
                        "      [EventCount] [int] NOT NULL, " +
                        "      [Param01] [nvarchar](100) NULL, " +
                        "      [Param02] [nvarchar](100) NULL, " +
                        "      [Param03] [nvarchar](100) NULL, " +
                        "      [Param04] [nvarchar](100) NULL, " +
                        "      [Param05] [nvarchar](100) NULL, " +
                        "      [Param06] [nvarchar](100) NULL, " +
                        "      [Param07] [nvarchar](100) NULL, " +
                        "      [Param08] [nvarchar](100) NULL, " +
                        "      [Param09] [nvarchar](100) NULL, " +
                        "      [Param10] [nvarchar](100) NULL, " +
                        "      [Param11] [nvarchar](100) NULL, " +
                        "      [Param12] [nvarchar](100) NULL, " +
                        "      [Param13] [nvarchar](100) NULL, " +
                        "      [Param14] [nvarchar](100) NULL, " +
                        "      [Param15] [nvarchar](100) NULL, " +
                        "      [Param16] [nvarchar](100) NULL, " +
                        "      [Param17] [nvarchar](100) NULL, " +
                        "      [Param18] [nvarchar](100) NULL, " +
                        "      [Param19] [nvarchar](100) NULL, " +
                        "      [Param20] [nvarchar](100) NULL, " +
                        "      [Param21] [nvarchar](100) NULL, " +
                        "      [Param22] [nvarchar](100) NULL, " +
                        "      [Param23] [nvarchar](100) NULL, " +
                        "      [Param24] [nvarchar](100) NULL, " +
                        "      [Param25] [nvarchar](100) NULL, " +
                        "      [Param26] [nvarchar](100) NULL, " +
                        "      [Param27] [nvarchar](100) NULL, " +
                        "      [Param28] [nvarchar](100) NULL, " +
                        "      [Param29] [nvarchar](100) NULL, " +
                        "      [Param30] [nvarchar](100) NULL, " +
                        "      [Param31] [nvarchar](100) NULL, " +
                        "      [Param32] [nvarchar](100) NULL, " +
                        "      [Param33] [nvarchar](100) NULL, " +
                        "      [Param34] [nvarchar](100) NULL, " +
                        "      [Param35] [nvarchar](100) NULL, " +
                        "      [Param36] [nvarchar](100) NULL, " +
                        "      [Param37] [nvarchar](100) NULL, " +
                        "      [Param38] [nvarchar](100) NULL, " +
                        "      [Param39] [nvarchar](100) NULL, " +
                        "      [Param40] [nvarchar](100) NULL, " +
                        "      [Param41] [nvarchar](100) NULL, " +
                        "      [Param42] [nvarchar](100) NULL, " +
                        "      [Param43] [nvarchar](100) NULL, " +
                        "      [Param44] [nvarchar](100) NULL, " +
                        "      [Param45] [nvarchar](100) NULL, " +
                        "      [Param46] [nvarchar](100) NULL, " +
                        "      [Param47] [nvarchar](100) NULL, " +
                        "      [Param48] [nvarchar](100) NULL, " +
                        "      [Param49] [nvarchar](100) NULL, " +
                        "      [Param50] [nvarchar](100) NULL, " +
                        " CONSTRAINT [PK_" + dbtable + "] PRIMARY KEY CLUSTERED " +
                        "(" +
                        "  [UserID] ASC" +
                        " )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, " +
                        " IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, " +
                        " ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]" +
                        ") ON [PRIMARY] " +
                        "  ";
        }

        /// <summary>
        /// Stores one feedback message; the values come as the parameters @UserID, @Date, @Name,
        /// @Email, @Subject and @FeedbackMessage.
        /// </summary>
        public static string GetInsertFeedbackQuery()
        {
            return " INSERT INTO UserFeedback (UserID, Date, Name, Email, Subject, FeedbackMessage)" +
                   " VALUES (@UserID, @Date, @Name, @Email, @Subject, @FeedbackMessage) ";
        }

        /// <summary>
        /// Builds a MERGE that inserts a row for userId into dbtable or, when a row with that
        /// UserID already exists, updates it; every call sets EventDate to the server's current
        /// time and EventClass to WINUPDREQUEST.
        /// </summary>
        public static string GetInsertVersionQuery(string dbtable, Guid userId, List<string> param50)
        {
            // The column list, the literal list and the SET clause grow in step, so the n-th entry
            // of insertProps and insertValues refer to the same column.
            string insertProps = "UserID, EventDate, EventClass, EventCount";
            string insertValues = "'" + userId.ToString() + "', getdate(), 'WINUPDREQUEST', '1'";
            // On a match the stored EventCount goes up by one, while a new row starts at 1.
            string updateProps = "EventDate = getdate(), EventClass = 'WINUPDREQUEST', EventCount = (" + dbtable + ".EventCount + 1)";
            // i numbers the list items from 1; only the first 50 are written and any further items
            // are ignored.
            int i = 0;
            foreach (string param in param50)
            {
                i++;
                if (i > 50)
                {
                    break;
                }

                // Format 00 pads to two digits, so i = 7 gives Param07 and i = 50 gives Param50.
                string prop = "Param" + i.ToString("00");
                insertProps += ", " + prop + " ";
                // Single quotes are doubled to keep the value inside its literal, so O'Neil
                // becomes 'O''Neil'; a null item concatenates as an empty string and is stored as
                // '' rather than NULL.
                insertValues += ", '" + param?.Replace("'", "''") + "' ";
                // Only the ParamNN columns that have a list item are overwritten on update; with a
                // two-item list, Param03 to Param50 keep their old values.
                updateProps += ", " + prop + " = foo." + prop;
            }

            // The values form a one-row source aliased foo with the same column names, and the
            // target is referred to by the bare table name in the ON and SET clauses; with an
            // empty list only the four event columns are inserted or updated.
            return " MERGE " +
                    " [bitzeruser].[dbo].[" + dbtable + "] " +
                    "           USING  " +
                    "    ( VALUES(" + insertValues + ") ) AS foo(" + insertProps + ")" +
                    "          ON " +
                    "     " + dbtable + ".UserID = foo.UserID" +
                    "             WHEN MATCHED THEN " +
                    "              UPDATE SET " + updateProps +
                    "             WHEN NOT MATCHED THEN" +
                    "                         INSERT (" + insertProps + ") VALUES (" + insertProps + "); " +
                " ";
        }
    }
}
