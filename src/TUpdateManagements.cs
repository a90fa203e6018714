/*
 * Plain holder for an update entry; it has no base class and no column constants.
 */
using System;

public class TUpdateManagements  {

    public int id;
    public int type;
    public string updateTable;
    public string updateFile;
    public DateTime addedDate;
}
