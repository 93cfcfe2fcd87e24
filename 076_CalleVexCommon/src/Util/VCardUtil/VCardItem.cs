namespace CalleVex.Common.Util.VCardUtil
{
    /// <summary>
    /// One "NAME;PARAMETERS:VALUE" line of a vCard, split into its three parts.
    /// </summary>
    public class VCardItem
    {
        public VCardItem(string name, string parameters, string value)
        {
            Name = name ?? string.Empty;
            ParametersString = parameters ?? string.Empty;
            Value = value ?? string.Empty;
        }

        public string Name { get; private set; }

        /// <summary>
        /// The parameters after the name, without the leading ';' (for example "HOME;VOICE").
        /// </summary>
        public string ParametersString { get; private set; }

        public string Value { get; private set; }
    }
}
