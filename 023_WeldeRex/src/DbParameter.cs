/*
 * Pairs a DbParamDefinition with a raw value, both fixed at construction. DbFamilySymbol writes
 * the value onto a duplicated type and skips it when it is null or empty.
 */
namespace WeldeRex
{
	public class DbParameter 
	{
        private DbParamDefinition paramDefinition;
        public DbParamDefinition ParamDefinition
        {
            get { return this.paramDefinition; }
        }

        private object oValue;
        public object Value
        {
            get { return this.oValue; }
        }

        public DbParameter(DbParamDefinition pDefinition, object val)
        {
            this.paramDefinition = pDefinition;
            this.oValue = val;
        }
	}
}
