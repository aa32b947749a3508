/*
 * Builds, once, a static list of stage layouts, each an Attribute holding one map string. Init
 * fills it with 11 entries in the order of the numbered comments 0 to 10, so a stage number is its
 * list index. data stays null until Init runs, so readers must call it first.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageData : MonoBehaviour {

	#region class

	public class Attribute {

		public string map;
	}

	#endregion

	#region static field

	/// <summary>
	/// Shared through the class, not through any StageData component; null until Init builds it.
	/// </summary>
	public static List <Attribute> data;

	#endregion

	public static void Init () {

		// Repeat calls do nothing, so the list is built once and entries are never duplicated.
		if (data != null) {
			return;
		}

		data = new List <Attribute> ();

		// 0
		Attribute addData = new Attribute ();

		// Each map is one string with a single newline after the first row, so that row's length
		// gives the grid width. The remaining cells follow in row order with no separators. Stage
		// 0 has a 10-character first row and 90 more characters, giving 10 by 10.
		addData.map =
"**********\n" +
"*a.......**........********..**........**........**..********........**.......b***********"
;
		// Entries are appended in order, so this one lands at index 0 and each later Add takes the
		// next index.
		data.Add (addData);

		// 1
		addData = new Attribute ();

		// Spaces are cells like any other character and count toward the width, so padding keeps
		// every row at the first row's length.
		addData.map = 
"     *****\n" +
"     *..a*     *...*     *...*******...**c.......**.......c**...*******...*     *b..*     *****     "
;
		data.Add (addData);

		// 2
		addData = new Attribute ();

		addData.map =
"*********************\n" +
"*a.................c**...................*******************..**c..............c*..**........c......b*..**..***************..**...................**c.................c**********************"
;
		data.Add (addData);

		// 3
		addData = new Attribute ();
		// A cell's offset after the newline, divided by the width, plus one gives its row, and the
		// remainder its column: with width 10, offset 23 is row 3, column 3.
		addData.map =
"*************************\n" +
"*.......*.......*.......**.a.....*.....b.*.......**.......*.......*...c...******c..*..c*****...*...**.......*...........*...**.......*...........*...**.......*...........*...**...*****************...**...*...........*.......**...*...........*.......**...*...........*.......**...*...*****c..*..c******...c...*.......*.......**.......*.......*.......**.......*.......*.......**********...*********...**...........*.......*...**...........*.......*...**...........*...c...*...**..c*********...*...*...**...............*...c...**...............*.......**...............*.......**************************"
;		data.Add (addData);

		// 4
		addData = new Attribute ();

		// The first row ends in spaces before the newline; they set the width, so trimming them
		// would misplace every later cell.
		addData.map =
"*****      ******    \n" +
"*a..**     *b...***  **...**    *.....c**  **c..**   ***.c...**  **..c**    **...c.*   **...**    **....*    **c..***   **...*     **...c**** *...*      ***....c***...*        ****.......c*           **********"
;		data.Add (addData);

		// 5
		addData = new Attribute ();

		addData.map =
"     *****\n" +
"     *..a*     *...*     *...*     *...* ........  ........ *...*     *...*     *b..*     *****     "
;
		data.Add (addData);

		// 6
		addData = new Attribute ();

		addData.map =
"....                 ****\n" +
".a..                 ..b.....                 ........                 ........                 ........                 ........                 ........                 ........                 ............................*........................*........................*****....................*"
;
	   data.Add (addData);

		// 7
		addData = new Attribute ();


		addData.map =
"**********\n" +
"*a........*.........*******..........................*******.........*....c...b***********"
;
		data.Add (addData);

		// 8
		addData = new Attribute ();

		addData.map =
"....                 ....\n" +
".a..                 ..b.....                 ........                 .c......                 ........                 ........                 ..c.....                 ........                 .......c.................c.....................................................c.......................c"
;
		data.Add (addData);


		// 9

		addData = new Attribute ();


		// A single added or dropped character shifts every following cell by one column.
		addData.map =
"*.......*****...........*\n" +
"*.......*.a.*...........**.......*...*...........**.......*...*...........*....*...*...*...*****...*....*...c...*...*.......*....*.......*...*.......*....*.......*...*.......*....*********...*c..*****................*........................*................c.......*........*********************....                *........                *........                *........*****************...*****........*.......*.......*........*.......*.......*........*.......*c......*...c*...*...*...*****...*....*...c...*...........*....*.......*...........*..b.*.......*.....c.....******.......*...........*"
;
	   data.Add (addData);
	
		// 10
		addData = new Attribute ();

		// Leading and trailing spaces of the whole string are kept as cells too.
		addData.map =
"  .....*****c..........  \n" +
" .........a*c........... .......*****c................cccccccc....ccccc.......c...........c.....c......c..........c.b....c......c..ccccccccccccc..c......c.................c......c.................c.......ccccccccccccccccc............................. .......................   .....................  "
;
		// Init ends with 11 entries, indices 0 to 10; an index beyond 10 throws from the List
		// indexer.
		data.Add (addData);

	}
}
