// Stand-in for the firewall's command-line interface (the host's "netsh advfirewall"), which this
// machine lacks. It takes an "advfirewall firewall add rule" command, records the rule as one line
// in firewall-rules.txt beside this program and answers "Ok."; any other command is refused.
using System;
using System.IO;

namespace FirewallStandIn
{
  internal static class FirewallStandIn
  {
    private static int Main(string[] args)
    {
      string command = string.Join(" ", args);
      const string addRule = "advfirewall firewall add rule ";
      if (!command.StartsWith(addRule, StringComparison.OrdinalIgnoreCase))
      {
        Console.WriteLine("The following command was not found: " + command);
        return 1;
      }
      string rules = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "firewall-rules.txt");
      File.AppendAllText(rules, command.Substring(addRule.Length) + Environment.NewLine);
      Console.WriteLine("Ok.");
      return 0;
    }
  }
}
