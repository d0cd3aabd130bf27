namespace Domain.Constants { public static class Refrigerants { public static readonly string[] CompleteListStandardized = []; } }
