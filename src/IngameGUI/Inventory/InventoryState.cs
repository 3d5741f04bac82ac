// OPENED is the same state as OPEN: CtrlInventory sets OPEN, Inventory.isOpen() asks for OPENED.
public enum InventoryState { CLOSED, OPENING, OPEN, OPENED = OPEN, CLOSING }
