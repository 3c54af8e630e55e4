// Stand-in for Bolt's Flow (Bolt visual scripting not shipped): one run of control through connected units.
using System;

namespace Bolt
{
    public sealed class Flow : IDisposable
    {
        private Flow()
        {
        }

        public static Flow New()
        {
            return new Flow();
        }

        // Follows the output's connection, if any, and runs the unit it enters.
        public void Invoke(ControlOutput output)
        {
            if (output.connection != null)
            {
                Run(output.connection);
            }
        }

        // Stand-in-only entry for tests and hosts: enters a control input directly on this flow.
        public void Run(ControlInput input)
        {
            input.action(this);
        }

        // A stand-in flow holds nothing to release.
        public void Dispose()
        {
        }
    }
}
