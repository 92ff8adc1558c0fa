/*
 * Records, for each attribute, the device command that would undo a change, and hands the stored
 * commands back as strings with the most recently recorded first. AddToSnapshot takes a command
 * only once per attribute, so the first recorded state is kept until ClearSnapshot empties the set
 * and restarts numbering. Between those calls, both RemoveFromSnapshot overloads and
 * UpdateSnapshot edit the stored commands.
 */
using System;
using System.Collections.Generic;

using Dratavia.BRABEVIO.Commands;

namespace Dratavia.BRABEVIO.Data
{
  public class UndoContext
  {
    private Dictionary<IAttribute, UndoSnapshotCommand> cmdSnapshot = new Dictionary<IAttribute, UndoSnapshotCommand>();
    /// <summary>
    /// Removals never lower this counter, so order numbers stay unique until ClearSnapshot.
    /// </summary>
    private int nextIndex = 0;

    public UndoContext()
    {
    }

    public void ClearSnapshot()
    {
      cmdSnapshot.Clear();
      nextIndex = 0;
    }

    public void AddToSnapshot(IAttribute att)
    {
      // Attributes with no device command are skipped, and a second add for the same attribute
      // keeps the earlier undo command.
      if (att.DeviceCommand != null && !cmdSnapshot.ContainsKey(att))
      {
	cmdSnapshot.Add(att, new UndoSnapshotCommand(att.GenerateDeviceUndoCommand(), nextIndex));
	++nextIndex;
      }
    }

    public void RemoveFromSnapshot(IAttribute att)
    {
      cmdSnapshot.Remove(att);
    }

    public bool RemoveFromSnapshot(Predicate<SerendipityCommand> match)
    {
      bool b = false;
      // Matches are gathered first because removing from the dictionary while enumerating its keys
      // would throw.
      List<IAttribute> removes = new List<IAttribute>();

      foreach (IAttribute att in cmdSnapshot.Keys)
      {
    	if (match(cmdSnapshot[att].Command))
	  removes.Add(att);
      }
      foreach (IAttribute att in removes)
      {
	cmdSnapshot.Remove(att);
	b = true;
      }
      return b;
    }
    
    public bool UpdateSnapshot(Predicate<SerendipityCommand> action)
    {
      bool b = false;
      
      foreach (IAttribute att in cmdSnapshot.Keys)
      {
	// Uses |= rather than || so every command is passed to the action, even after one returns
	// true.
	b |= action(cmdSnapshot[att].Command);
      }
      return b;
    }

    public string[] SnapshotCommands
    {
      get
      {
	string[] undoCmds = new string[cmdSnapshot.Values.Count];
	List<UndoSnapshotCommand> orderedCmds = new List<UndoSnapshotCommand>(cmdSnapshot.Values.Count);

	foreach (UndoSnapshotCommand undoCmd in cmdSnapshot.Values)
	{
	  // Inserting before the first entry with a lower Index keeps the list in descending order:
	  // entries numbered 0, 2, 1 end up as 2, 1, 0.
	  int insertionPt = orderedCmds.FindIndex(delegate(UndoSnapshotCommand target) { return target.Index < undoCmd.Index; });
	  
	  if( insertionPt == -1 )
	  {
	    orderedCmds.Add(undoCmd);
	  }
	  else
	  {
	    orderedCmds.Insert(insertionPt, undoCmd);
	  }
	}
	
	for (int i = 0; i < orderedCmds.Count; ++i)
	{
	  undoCmds[i] = orderedCmds[i].Command.CommandString;
	}
	
	return undoCmds;
      }
    }

    private class UndoSnapshotCommand

    {
        private SerendipityCommand command;
	private int index;
        public UndoSnapshotCommand(SerendipityCommand command, int index)
        {
            this.command = command;
	    this.index = index;
        }
        public SerendipityCommand Command
        {
            get
            {
                return this.command;
            }
            set
            {
                this.command = value;
            }
        }
        public int Index
        {
            get
            {
                return this.index;
            }
            set
            {
                this.index = value;
            }
        }
    }
  }
}
