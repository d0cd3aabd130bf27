using System;

namespace Tordalio
{
    /// <summary>
    /// The projects a user has saved: title, change date and project id of each.
    /// </summary>
    public class GetListOfMyProjectsResult : ListResultBase<GetListOfMyProjectsResult.datastruct>
    {
        public struct datastruct
        {
            public string text;
            public DateTime chgdate;
            public int value;
        }
    }
}
