/*
 * Test scripts for reading CSV and JSON battle data and for row and object comparers. On Start,
 * testJson parses a bundled battle JSON resource into a BattleResponse with LitJson and logs its
 * code. The remaining helpers exercise CSV sorting, a binary search over combo skill-point ranges,
 * and two equivalent Age, Score and Name orderings for Student. Student, StudentScoreComparer,
 * CsvComparer and CsvMultiComparer are standalone comparers with no shared state.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Csv;
using Game.Api.Model.BattleResponse;
using Game.Api.Model.BattleResponse.Param;
using LitJson;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace test.melvario
{
	public class testCsvMonsterJson : MonoBehaviour
	{
		public testCsvMonsterJson ()
		{

		}
		// Use this for initialization
		private void Start ()
		{
			testJson();
			UnityEngine.Debug.Log("oops!");
		}

		public void GetSortedElementalCsv(){
			UnityEngine.Object o = Resources.Load("masterCsv/common/m_elemental");
			string csv = o.ToString();
			CachedCsvReader _csvReader = new CachedCsvReader(new StringReader(csv), true);
			UnityEngine.Debug.Log("before sort");
			while(_csvReader.ReadNextRecord()){
				UnityEngine.Debug.Log("ID" + _csvReader[0]);
			}
			// The sort runs over the cached records, and MoveTo(-1) puts the cursor before the
			// first one so the second loop walks them in sorted order.
			_csvReader.ReadToEnd();
			_csvReader.Sort(0, ListSortDirection.Descending);
			UnityEngine.Debug.Log("after sort");
			_csvReader.MoveTo(-1);
			while(_csvReader.ReadNextRecord()){
				UnityEngine.Debug.Log("ID" + _csvReader[0]);
			}
		}

		private void testJson ()
		{
			UnityEngine.Object o = Resources.Load("BattleTestDataJson/battleJson");
			string json = o.ToString();
			BattleResponse battleResponse = LitJson.JsonMapper.ToObject<BattleResponse>(json);
			UnityEngine.Debug.Log(battleResponse.code);
			// The TextAsset is released once its text has been parsed into objects.
			Resources.UnloadAsset(o);
		}

		private void testQuestJson()
		{
			UnityEngine.Object o = Resources.Load("BattleTestDataJson/quest_battleJson");
			string json = o.ToString();
			Game.Api.Model.BattleResponse.Battle.BattleBattle battleBattle = LitJson.JsonMapper.ToObject<Game.Api.Model.BattleResponse.Battle.BattleBattle>(json);
			UnityEngine.Debug.Log(battleBattle.quest);
		}

		private int ComboValueOfIds(int firstId, int secondId) {
			Hashtable hb = Game.GlobalData.BattleData.battleResponsData.param.m_elementalcombo_hb;
			Hashtable hb1 = (Hashtable)hb[firstId];
			if (hb1 != null) {
				BattleMElementalCombo elementalCombo = hb1[secondId] as BattleMElementalCombo;
			}
			return 1;
		}

		/// <summary>
		/// Binary search over a table keyed 1..Count, each entry covering [combo_range_min,
		/// combo_range_max]. Keys must be contiguous with ranges ascending and non-overlapping, and
		/// a missing key leaves ruleData null and throws. Example with 1:[0,4], 2:[5,9], 3:[10,19]:
		/// for 12, middle 2 gives 12 &gt; 9, so min becomes 3; middle 3 contains 12 and is
		/// returned. For 25, min reaches 4, above max, and the result is null.
		/// </summary>
		private BattleMComboGetSkillPoint SearchBinaryBattleComboGetSkillPointHb(Hashtable hb, int value){
			int maxNum = hb.Count;
			int min = 1;
			int max = maxNum;
			int middle = 0;
			BattleMComboGetSkillPoint rtn = null;
			while (min <= max && max <= maxNum && min > 0) {
				middle = (min + max) / 2;
				BattleMComboGetSkillPoint ruleData = hb[middle] as BattleMComboGetSkillPoint;
				if (value < ruleData.combo_range_min) {
					max = middle - 1;
				} else if (value > ruleData.combo_range_max) {
					min = middle + 1;
				} else {
					rtn = ruleData;
					break;
				}
			}
			return rtn;
		}

		private void TestSearchBinaryMBattleComboGetSkillPointHb(){
			// Uses the parameter object's own lookup for combo value 9; the result is null when no
			// range contains it.
			BattleMComboGetSkillPoint battleComboGetSkillPoint = Game.GlobalData.BattleData.battleResponsData.param.GetElementFromBattleComboGetSkillPointHb(9);
			if (battleComboGetSkillPoint != null) {
				UnityEngine.Debug.Log("battleComboGetSkillPoint.combo_range_min:" + battleComboGetSkillPoint.combo_range_min);
				UnityEngine.Debug.Log("battleComboGetSkillPoint.combo_range_max:" + battleComboGetSkillPoint.combo_range_max);
				UnityEngine.Debug.Log("battleComboGetSkillPoint.skill_point:" + battleComboGetSkillPoint.skill_point);
			}
		}

		private void TestGetMElementalCombo2KeyHb(){
			UnityEngine.Debug.Log(Game.GlobalData.BattleData.battleResponsData.param.m_battleunitskillpointlevelmax_hb);
		}

		private void testSortedCsv(){
			List<string[]> row=new List<string[]>();
			row.Add(new[] { "1","a","one"});
			row.Add((new[] { "2","b","two"}));
			row.Add((new[] { "3","c","three"}));
			row.Add((new[] { "4","d","four"}));
			row.Add((new[] { "2","b1","two1"}));
			
			// Rows are ordered by column 0, then column 1 on ties, giving 1 a, 2 b, 2 b1, 3 c, 4
			// d, since "b" sorts before "b1".
			row.Sort(new CsvMultiComparer(0, 1, ListSortDirection.Ascending));

			foreach (var r in row)
			{
				UnityEngine.Debug.Log("field1: " + r[0] + "field2: " + r[1]);
			}
		}

		private void TestGetSortedStudents(){
			List<Student> students = GetSortedStudents();
			int i = 0;
			foreach (Student student in students) {
				if(student != null){
					UnityEngine.Debug.Log(i + ": student.Age:" + student.Age + " student.Score:" + student.Score + " student.Name:" + student.Name);
				}else{
					UnityEngine.Debug.Log(i + ": student is null");
				}
				++i;
			}
		}

		/// <summary>
		/// Returns the students in insertion order with a trailing null. name7, name3 and name1
		/// share Age 12 and Score 45, so only the Name tie-break separates them.
		/// </summary>
		private List<Student> GetSortedStudents(){
			List<Student> students = new List<Student>();
			Student student = null;
			student = new Student();
			student.Age = 12;
			student.Name = "name7";
			student.Score = 45;
			students.Add(student);
			student = new Student();
			student.Age = 12;
			student.Name = "name2";
			student.Score = 97;
			students.Add(student);
			student = new Student();
			student.Age = 12;
			student.Name = "name3";
			student.Score = 45;
			students.Add(student);
			student = new Student();
			student.Age = 9;
			student.Name = "name4";
			student.Score = 80;
			students.Add(student);
			student = new Student();
			student.Age = 11;
			student.Name = "name5";
			student.Score = 66;
			students.Add(student);
			student = new Student();
			student.Age = 12;
			student.Name = "name6";
			student.Score = 90;
			students.Add(student);
			student = new Student();
			student.Age = 12;
			student.Name = "name1";
			student.Score = 45;
			students.Add(student);
			students.Add(null);
			return students;
		}
	}

	public class Student : IComparable
	{
		/// <summary>
		/// Orders by Age, then Score, then Name, all ascending. Any argument that is not a Student,
		/// null included, yields 1, and a null Name on this object throws.
		/// </summary>
		public int CompareTo(object obj){
			int i = 1;
			if(obj is Student){
				int middle = Age.CompareTo(((Student)obj).Age);
				if(middle == 0){
					int m = Score.CompareTo(((Student)obj).Score);
					if(m == 0){
						i = Name.CompareTo (((Student)obj).Name);
					}else{
						i = m;
					}
				}else{
					i = middle;
				}
			}
			return i;
		}
		
		public int Age {get;set;}
		public string Name {get;set;}
		public int Score {get;set;}
	}

	public class StudentScoreComparer : IComparer<Student>
	{
		/// <summary>
		/// Same ordering as Student.CompareTo, but both arguments and their names are dereferenced,
		/// so null students, such as the one GetSortedStudents appends, throw
		/// NullReferenceException.
		/// </summary>
		public int Compare (Student x, Student y)
		{
			int i = 1;
			int middle = x.Age.CompareTo(y.Age);
			if(middle == 0){
				int m = x.Score.CompareTo(y.Score);
				if(m == 0){
					i = x.Name.CompareTo (y.Name);
				}else{
					i = m;
				}
			}else{
				i = middle;
			}
			return i;
		}
	}

	public class CsvComparer : IComparer<string[]>
	{
		private int _field;   
		private ListSortDirection _direction;
		
		public CsvComparer(int field, ListSortDirection direction)   
		{      
			_field = field;
			_direction = direction;
		}
		
		/// <summary>
		/// Culture-sensitive comparison of one column, negated for descending order. Both rows need
		/// at least _field + 1 columns.
		/// </summary>
		public int Compare(string[] x, string[] y)   
		{
			int r = string.Compare (x[_field], y[_field], StringComparison.CurrentCulture);
			return (ListSortDirection.Ascending == _direction) ? r : -r;
		}
	}

	public class CsvMultiComparer : IComparer<string[]>
	{
		private int _field1;
		private int _field2;
		private ListSortDirection _direction;
		
		public CsvMultiComparer(int field1, int field2, ListSortDirection direction)   
		{      
			_field1 = field1;
			_field2 = field2;
			_direction = direction;
		}
		
		/// <summary>
		/// The second column only breaks ties in the first. The single direction flips both
		/// comparisons together.
		/// </summary>
		public int Compare(string[] x, string[] y)   
		{   
			int result = 1;
			int middle = string.Compare(x[_field1], y[_field1], StringComparison.CurrentCulture);
			if (middle == 0) {
				result = string.Compare(x[_field2], y[_field2], StringComparison.CurrentCulture);
			} else {
				result = middle;
			}
			return (ListSortDirection.Ascending == _direction) ? result : -result;
		}
	}
}
