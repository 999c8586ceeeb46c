using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads the BMS chart named by stageScript.pattern.bms from Build.folder: #BPM, #BPMxx and
/// #mmmcc: data lines. Channels 11 to 15 give types 0 to 4, 51 to 55 give holds 5 to 9, 03 gives
/// type 11 and 08 type 12, with the new BPM as timeEnd. Other lines are left.
/// </summary>
public class bmsScript : patternScript {
	public override void make() {
		Dictionary<string, float> bpmTable = new Dictionary<string, float>();
		List<string> data = new List<string>();
		foreach (string rawLine in File.ReadAllLines(Build.folder + stageScript.pattern.bms)) {
			string line = rawLine.Trim().ToUpperInvariant();
			string[] header = line.Split(new char[] { ' ', '\t' }, 2);
			if (line.Length > 7 && line[6] == ':' && int.TryParse(line.Substring(1, 5), out int unused)) {
				data.Add(line);
			} else if (header.Length == 2 && header[0] == "#BPM") {
				bpm = float.Parse(header[1], CultureInfo.InvariantCulture);
			} else if (header.Length == 2 && header[0].Length == 6 && header[0].StartsWith("#BPM")) {
				bpmTable[header[0].Substring(4)] = float.Parse(header[1], CultureInfo.InvariantCulture);
			}
		}

		// Objects are placed once the whole file is read, as #BPM may come after the data.
		List<Note> objects = new List<Note>();
		foreach (string line in data) {
			int measure = int.Parse(line.Substring(1, 3));
			string channel = line.Substring(4, 2);
			int count = (line.Length - 7) / 2;
			for (int i = 0; i < count; i++) {
				string value = line.Substring(7 + i * 2, 2);
				if (value == "00") {
					continue;
				}
				Note note = new Note();
				note.time = tick2Time(measure, i, count);
				if (channel == "03") {
					note.type = 11;
					note.timeEnd = int.Parse(value, NumberStyles.HexNumber);
				} else if (channel == "08") {
					note.type = 12;
					note.timeEnd = bpmTable[value];
				} else if ((channel[0] == '1' || channel[0] == '5') && '1' <= channel[1] && channel[1] <= '5') {
					note.type = channel[1] - '1' + (channel[0] == '5' ? 5 : 0);
				} else {
					continue;
				}
				objects.Add(note);
			}
		}

		// The objects of a hold lane pair up in time order: a start, then its end.
		Dictionary<int, float> holdStart = new Dictionary<int, float>();
		foreach (Note note in objects.OrderBy(o => o.time)) {
			if (note.type < 5 || note.type > 9) {
				notes.Add(note);
			} else if (holdStart.Remove(note.type, out float start)) {
				Note hold = note;
				hold.timeEnd = note.time;
				hold.time = start;
				notes.Add(hold);
			} else {
				holdStart[note.type] = note.time;
			}
		}
	}
}
