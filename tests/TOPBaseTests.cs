/*
 * Exercises base-library pieces. Rules are built from XML and evaluated against a hashtable of
 * named parameters. The file also covers the synchronized and priority queues, URI joining, evox
 * and BACnet URI parsing, and log lines passed through a replaceable logger. The logger test swaps
 * the static TLogManager.Logger and puts it back in a finally block, so later tests see the logger
 * they had before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using TOPBase;
using TOPBase.Queues;
using TOPBase.TLogMgr;
using Xunit;

namespace TTU.Tests
{
    public class TOPBaseTests
    {
        /// <summary>
        /// Asserts Ok from Initialize, so a malformed rule definition fails at construction instead
        /// of surfacing later as a confusing Result error.
        /// </summary>
        static TRule Rule(string xml)
        {
            var rule = new TRule();
            Assert.Equal(TStatus.Ok, rule.Initialize(xml));
            return rule;
        }

        [Fact]
        public void RuleFromXmlCalculatesWithItsParameter()
        {
            // Each operand reads kind|type|name-or-value, so the rule multiplies parameter width
            // by the constant 2.5: with width 4.0 the result is 4.0 * 2.5 = 10.0.
            var rule = Rule("<FncDef id='area' name='area' rtntype='System.Double'>" +
                            "<stmt var1='parm|System.Double|width' var2='const|System.Double|2.5' op='*' /></FncDef>");

            object result;
            Assert.Equal(TStatus.Ok, rule.Result(out result, new Hashtable { { "width", 4.0 } }));
            Assert.Equal(10.0, result);
        }

        [Fact]
        public void RuleConditionReturnsTheBranchThatHolds()
        {
            // The first statement tests temp gt 30 and returns "hot" when it holds. Its conj of
            // else passes control to the second statement, which returns "ok" unconditionally.
            var rule = Rule("<FncDef id='limit' name='limit'>" +
                            "<stmt var1='parm|System.Int32|temp' var2='const|System.Int32|30' op='gt' rtn='const|System.String|hot' conj='else' />" +
                            "<stmt rtn='const|System.String|ok' /></FncDef>");

            object result;
            // With temp 35, 35 > 30 holds and "hot" is returned. With temp 20 it fails, and the
            // else branch gives "ok".
            Assert.Equal(TStatus.Ok, rule.Result(out result, new Hashtable { { "temp", 35 } }));
            Assert.Equal("hot", result);
            Assert.Equal(TStatus.Ok, rule.Result(out result, new Hashtable { { "temp", 20 } }));
            Assert.Equal("ok", result);
        }

        [Fact]
        public void RuleWithoutItsParameterFails()
        {
            var rule = Rule("<FncDef id='area' name='area'>" +
                            "<stmt var1='parm|System.Double|width' var2='const|System.Double|2.5' op='*' /></FncDef>");

            object result;
            // A missing parameter is reported as TStatus.Error from Result rather than thrown as
            // an exception.
            Assert.Equal(TStatus.Error, rule.Result(out result, new Hashtable()));

            // A later statement that lacks its parameter fails too, whatever the statement before it gave.
            var twoSteps = Rule("<FncDef id='area' name='area'><stmt var1='const|System.Double|1' var2='const|System.Double|2' op='+' />" +
                                "<stmt var1='parm|System.Double|width' var2='const|System.Double|2.5' op='*' /></FncDef>");
            Assert.Equal(TStatus.Error, twoSteps.Result(out result, new Hashtable()));
        }

        [Fact]
        public void SynchronizedQueueGivesItemsFirstInFirstOut()
        {
            var queue = new TSynchronizedQueue<string>();
            queue.Enqueue("a");
            queue.Enqueue("b");
            queue.Enqueue("c");

            Assert.Equal("a", queue.Dequeue());
            Assert.Equal("b", queue.Dequeue());
            Assert.Equal("c", queue.Dequeue());
            // Dequeue on an empty queue is expected to return null, not block or throw.
            Assert.Null(queue.Dequeue());
        }

        /// <summary>
        /// Minimal IPrioritizable whose Name only serves to read back the order in which items
        /// leave the queue.
        /// </summary>
        class Job : IPrioritizable
        {
            public string Name;
            public int Priority { get; set; }
        }

        [Fact]
        public void PriorityQueueGivesHighestPriorityFirstThenInArrivalOrder()
        {
            var queue = new TPriorityQueue<Job>();
            // Two jobs share priority 5, so the expected order also checks that ties leave in the
            // order they arrived.
            foreach (var job in new[] { new Job { Name = "low", Priority = 1 }, new Job { Name = "high1", Priority = 5 },
                                        new Job { Name = "high2", Priority = 5 }, new Job { Name = "mid", Priority = 3 } })
                queue.Enqueue(job);

            var order = new List<string>();
            while (queue.Count > 0)
                order.Add(queue.Dequeue().Name);

            Assert.Equal(new[] { "high1", "high2", "mid", "low" }, order);
        }

        [Fact]
        public void UriAddJoinsWithExactlyOneSlash()
        {
            // The trailing slash on the base plus the leading slash on the part, and neither slash
            // on either side, both give exactly one slash at the join.
            Assert.Equal("http://127.0.0.1/evox/about", URI.Add("http://127.0.0.1/evox/", "/about"));
            Assert.Equal("http://127.0.0.1/evox/about", URI.Add("http://127.0.0.1/evox", "about"));
        }

        [Fact]
        public void EvoxUriSplitsIntoHostAndPathAndCopies()
        {
            var uri = new TEvoxURI(URI.Add("http://127.0.0.1:8080/evox", "equipment/points/"));
            // The copy is cast back to TEvoxURI, so DeepCopy is expected to keep the concrete
            // type.
            var copy = (TEvoxURI)uri.DeepCopy();

            Assert.Equal("127.0.0.1", copy.Identifier.Host);
            Assert.Equal(8080, copy.Identifier.Port);
            Assert.Equal("/evox/equipment/points/", copy.Identifier.AbsolutePath);
            // The copy must hold its own Uri instance, not share the original's.
            Assert.NotSame(uri.Identifier, copy.Identifier);
        }

        [Fact]
        public void BACnetUriSplitsAndJoinsItsParts()
        {
            // The path splits into slash-separated fields; the fields after the first map to
            // device instance 1234, object type 2, object instance 5 and property 85.
            var parsed = new TBACnetURI("bacnet:8/1234/2/5/85");
            Assert.Equal(1234, parsed.DeviceInstance);
            Assert.Equal(2, parsed.ObjectType);
            Assert.Equal(5, parsed.ObjectInstance);
            Assert.Equal(85, parsed.Property);
            // DeviceUri is the same text with the trailing property field dropped.
            Assert.Equal("bacnet:8/1234/2/5", parsed.DeviceUri);

            var built = new TBACnetURI(1234, 2, 5) { Property = 85 };
            // The leading 8 is not passed to the constructor, so the builder adds it itself. The
            // text must equal the parsed form above.
            Assert.Equal("bacnet:8/1234/2/5/85", built.ToString());
            Assert.Equal(new Uri("bacnet:8/1234/2/5/85"), built.Identifier);
        }

        [Fact]
        public void BACnetUriWithoutObjectInstanceIsRefused()
        {
            // Only three fields, without an object instance, so the constructor throws
            // ArgumentException instead of building a partial address.
            Assert.Throws<ArgumentException>(() => new TBACnetURI("bacnet:8/1234/2"));
        }

        /// <summary>
        /// Records only string LogIf calls, as component|level|message, and turns the exception
        /// overload into its message. The other members do nothing, and the lock keeps Add safe if
        /// the logger is called from several threads.
        /// </summary>
        class LineLogger : ILogger
        {
            public readonly List<string> Lines = new List<string>();
            public void LogIf(string a_ComponentName, TraceLevel a_TraceLevel, string a_Message) { lock (Lines) Lines.Add(a_ComponentName + "|" + a_TraceLevel + "|" + a_Message); }
            public void LogIf(string a_ComponentName, TraceLevel a_TraceLevel, Exception a_Exception) { LogIf(a_ComponentName, a_TraceLevel, a_Exception.Message); }
            public void LogIf(string a_ComponentName, TraceLevel a_TraceLevel, string a_Message, Exception a_Exception) { }
            public void Log(string a_ComponentName, Exception a_Exception) { }
            public void Log(string a_ComponentName, string a_Message, Exception a_Exception) { }
            public void Log(string a_ComponentName, string a_Message) { }
        }

        [Fact]
        public void SystemLogLineGoesToTheLoggerItIsGiven()
        {
            var logger = new LineLogger();
            var previous = TLogManager.Logger;
            // TLogManager.Logger is static, so the previous logger is restored in finally even
            // when a call throws.
            TLogManager.Logger = logger;
            try
            {
                TLogManager.UniqueInstance.WriteToSystemLog("controller 127.0.0.1 offline");
                TLogManager.LogStringInfo("port", null);
            }
            finally
            {
                TLogManager.Logger = previous;
            }

            // Both the system-log line and the info line are expected under component OPKernel at
            // Error level. A null value is expected to print as "NULL" after the name and " - ".
            Assert.Contains("OPKernel|Error|controller 127.0.0.1 offline", logger.Lines);
            Assert.Contains("OPKernel|Error|port - NULL", logger.Lines);
        }
    }
}
